using UnityEngine;

/// <summary>
/// Shared show and close logic used by all the dialogs.
/// </summary>
public class DialogMainCode
{

    public static void Close(GameObject DialogBox, eCloseAnimation CloseAnimation, RuntimeAnimatorController RuntimeAnimatorController, Animator dialogAnim)
    {
        // With an animation, the box stays active here, and the caller's delayed coroutine
        // deactivates it.
        if (CloseAnimation != eCloseAnimation.None)
        {
            PlayAnimation(CloseAnimation.ToString(), RuntimeAnimatorController, dialogAnim);
        }
        else
        {  // just de-activate the dialog box
            // Without a close animation the box is hidden at once, so the later deactivation does
            // nothing more.
            DialogBox.gameObject.SetActive(false);
        }
    }

    public static void Show(GameObject DialogBox, eShowAnimation ShowAnimation, RuntimeAnimatorController RuntimeAnimatorController, Animator dialogAnim)
    {
        // A dialog with no box assigned is ignored on show, but Close has no such check.
        if (DialogBox != null) //if dialog object has been assigned then only trying to activate else simply no need to anything
        {
            DialogBox.gameObject.SetActive(true);
            if (ShowAnimation != eShowAnimation.None)
            {
                // The enum name is used as the animator state name, so the states must be named
                // exactly like the enum values.
                PlayAnimation(ShowAnimation.ToString(), RuntimeAnimatorController, dialogAnim);
            }
        }
    }

    static void PlayAnimation(string animationName, RuntimeAnimatorController RuntimeAnimatorController, Animator dialogAnim)
    {
        // Without a controller nothing plays and the box simply appears or stays.
        if (RuntimeAnimatorController == null) //if not animator controller has been assigned then no chance of playing animation
        {
            return;
        }
        dialogAnim.Play(animationName); // this method can be simplified using animator.setTrigger and using exit time
    }
}
