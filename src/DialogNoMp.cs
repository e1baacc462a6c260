using UnityEngine;
using System.Collections;

/// <summary>
/// Dialog that is drawn on top of its siblings when shown.
/// </summary>
public class DialogNoMp : Dialog
{

    public static DialogNoMp Instance { get; private set; }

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

    public override void Close()
    {
        isVisible = false;
        DialogMainCode.Close(DialogBox, CloseAnimation, RuntimeAnimatorController, dialogAnim);
        StartCoroutine(theEnd());
    }

    IEnumerator theEnd()
    {
        // Runs before the wait, so the button state resets as soon as closing starts.
        HomeManager.Instance.turnOffBt();
        yield return new WaitForSeconds(0.5f); //this is length of time which is required to play tween/animation, or simply we just wait for this time to close the panel

        // If Show ran during the 0.5 s wait, the box stays active.
        if (!isVisible)
        {
            DialogBox.gameObject.SetActive(false);
        }
    }

    public override void Show()
    {
        isVisible = true;
        // Moves the dialog to the end of its parent so it draws above the other dialogs.
        RectTransform.SetAsLastSibling();
        DialogMainCode.Show(DialogBox, ShowAnimation, RuntimeAnimatorController, dialogAnim);
    }
}
