/*
 * Shows an info dialog via DialogMainCode and keeps the home canvas group from taking raycasts
 * until Close, which restores them and deactivates the box half a second later.
 */
using UnityEngine;
using System.Collections;

public class DialogInfoXP : Dialog
{

    public static DialogInfoXP Instance { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            DestroyImmediate(Instance.gameObject);
            // Replaces whatever instance existed, after destroying that one's game object
            // immediately.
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
        HomeManager.Instance.turnOffBt();
        HomeManager.Instance.canvasGroup.blocksRaycasts = true;
        StartCoroutine(theEnd());
    }

    IEnumerator theEnd()
    {
        yield return new WaitForSeconds(0.5f); //this is length of time which is required to play tween/animation, or simply we just wait for this time to close the panel

        // Guards against a Show issued during the wait; in that case the box stays active.
        if (!isVisible)
        {
            DialogBox.gameObject.SetActive(false);
        }
    }

    public override void Show()
    {
        HomeManager.Instance.canvasGroup.blocksRaycasts = false;
        isVisible = true;
        DialogMainCode.Show(DialogBox, ShowAnimation, RuntimeAnimatorController, dialogAnim);
    }
}
