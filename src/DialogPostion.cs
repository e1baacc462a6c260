using UnityEngine;
using System.Collections;

/// <summary>
/// Plain dialog with no effect on the home menu.
/// </summary>
public class DialogPostion : Dialog
{

    public static DialogPostion Instance { get; private set; }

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
        
        // Deactivation waits 0.5 s so the close animation can finish.
        StartCoroutine(theEnd());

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
