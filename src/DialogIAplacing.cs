using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Dialog that cycles waiting dots while shown; closing stops the dots and hides the box after the
/// close animation has had time to play, and showing it again starts the dots again.
/// </summary>
public class DialogIAplacing : Dialog
{

    public static DialogIAplacing Instance { get; private set; }

    public Text dots;
    private string adots;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A newer copy replaces the older one, so the most recently awoken instance always
            // wins and the old object is destroyed at once.
            DestroyImmediate(Instance.gameObject);
            Instance = this;
        }
    }

    void Start()
    {
        dialogAnim = DialogBox.GetComponent<Animator>();
        if (dots != null)
        {
            InvokeRepeating("showDots", 0.5f, 0.5f);
        }
    }

    private void showDots()
    {
        // The text runs "", ".", "..", "..." and then back to empty, so it never shows four dots.
        adots += ".";
        if (adots == "....")
        {
            adots = string.Empty;
        }
        dots.text = adots;
    }

    public override void Close()
    {
        // Stops the dots first so no tick writes text while the box is closing.
        CancelInvoke("showDots");
        DialogMainCode.Close(DialogBox, CloseAnimation, RuntimeAnimatorController, dialogAnim);
        StartCoroutine(theEnd());
        // Set after the coroutine starts, but the coroutine waits 0.5 s before reading it, so the
        // order does not matter.
        isVisible = false;
    }

    IEnumerator theEnd()
    {
        yield return new WaitForSeconds(0.5f);
        if (!isVisible)
        {
            DialogBox.gameObject.SetActive(false);
        }
    }

    public override void Show()
    {
        isVisible = true;
        DialogMainCode.Show(DialogBox, ShowAnimation, RuntimeAnimatorController, dialogAnim);
        if (dots != null && !IsInvoking("showDots"))
        {
            InvokeRepeating("showDots", 0.5f, 0.5f);
        }
    }
}
