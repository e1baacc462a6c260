using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Result dialog; closing it hands over to the end-of-game screen.
/// </summary>
public class DialogWinLose : Dialog
{

    public static DialogWinLose Instance { get; private set; }

    public Text winLoseText;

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

    //This will close acual Dialog screen
    public override void Close()
    {
        isVisible = false;
        DialogMainCode.Close(DialogBox, CloseAnimation, RuntimeAnimatorController, dialogAnim);
        StartCoroutine(theEnd());
        // Called right after the hide is scheduled, so the end screen opens while the close
        // animation is still playing.
        GameInterfaceManager.Instance.showEndGame();
    }

    IEnumerator theEnd()
    {

        yield return new WaitForSeconds(0.5f); //this is length of time which is required to play tween/animation, or simply we just wait for this time to close the panel

        // If Show ran during the wait, the box stays active.
        if (!isVisible)
        {
            DialogBox.gameObject.SetActive(false);
        }

    }

    public override void Show()
    {
        isVisible = true;
        DialogMainCode.Show(DialogBox, ShowAnimation, RuntimeAnimatorController, dialogAnim);

    }
}
