/// <summary>
/// Close animation of a dialog box. Each value other than None is played by its name as an
/// animator state on the box's Animator, so the states must be named exactly like these.
/// </summary>
public enum eCloseAnimation
{
    None,
    FadeOut,
    ScaleOut,
    SlideOutToTop,
    SlideOutToBottom,
    SlideOutToLeft,
    SlideOutToRight
}
