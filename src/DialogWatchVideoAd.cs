using UnityEngine;
using System.Collections;

/// <summary>
/// Dialog that blocks the home menu while shown and unblocks it on close.
/// </summary>
public class DialogWatchVideoAd : Dialog
{

    public static DialogWatchVideoAd Instance { get; private set; }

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
        // Restores menu input right away, while the close animation is still playing.
        HomeManager.Instance.canvasGroup.blocksRaycasts = true;
        StartCoroutine(theEnd());
    }

    IEnumerator theEnd()
    {
        yield return new WaitForSeconds(0.5f); //this is length of time which is required to play tween/animation, or simply we just wait for this time to close the panel

        // If Show ran during the 0.5 s wait, the box stays active.
        if (!isVisible)
        {
            DialogBox.gameObject.SetActive(false);
        }
    }


    public override void Show()
    {
        // Blocks raycasts on the home menu so touches cannot reach it behind the dialog.
        HomeManager.Instance.canvasGroup.blocksRaycasts = false;
        isVisible = true;
        DialogMainCode.Show(DialogBox, ShowAnimation, RuntimeAnimatorController, dialogAnim);
    }
}
