/*
 * Dialog opened and closed through DialogMainCode, with HomeManager's canvas group kept from
 * receiving raycasts while it is shown.
 */
using UnityEngine;
using System.Collections;

public class DialogLocalMulti : Dialog
{

    public static DialogLocalMulti Instance { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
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
        HomeManager.Instance.turnOffBt();
        HomeManager.Instance.canvasGroup.blocksRaycasts = true;
        StartCoroutine(theEnd());
    }

    IEnumerator theEnd()
    {
        // Leaves the close animation half a second to play; when CloseAnimation is None,
        // DialogMainCode has already deactivated the box.
        yield return new WaitForSeconds(0.5f);
        // False unless Show ran during the wait, in which case the reopened box stays on.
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
