using UnityEngine;

/// <summary>
/// Quit confirmation that blocks the home menu while shown.
/// </summary>
public class DialogQuit : Dialog
{

    public static DialogQuit Instance { get; private set; }

    void Awake()
    {

        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // The newest instance replaces the old one and destroys its object immediately.
            DestroyImmediate(Instance.gameObject);
            Instance = this;
        }

    }

    void Start()
    {
        dialogAnim = DialogBox.GetComponent<Animator>();

    }

    public override void Show()
    {
        HomeManager.Instance.canvasGroup.blocksRaycasts = false;
        isVisible = true;
        // Unlike DialogMainCode.Show, there is no null check on the box here.
        DialogBox.gameObject.SetActive(true);

        if (ShowAnimation != eShowAnimation.None)
        {
            // The enum name must match an animator state name.
            PlayAnimation(ShowAnimation.ToString());
        }
    }

    void PlayAnimation(string animationName)
    {

        if (RuntimeAnimatorController == null) //if not animator controller has been assigned then no chance of playing animation
        {
            return;
        }
        dialogAnim.Play(animationName); // this method can be simplified using animator.setTrigger and using exit time

    }

    public void quitGame()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }

}
