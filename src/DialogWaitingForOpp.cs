/*
 * Waiting dialog whose Text cycles through zero to three dots every half second from Start on,
 * whether or not it is shown. Close cancels the cycle and hides the box through DialogMainCode
 * plus a delayed deactivation; Show reactivates the box and restarts the cycle if it is not
 * already running.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DialogWaitingForOpp : MonoBehaviour
{

    public static DialogWaitingForOpp Instance { get; private set; }

    Animator dialogAnim;
    public RuntimeAnimatorController RuntimeAnimatorController;

    public GameObject DialogBox;

    public Text dots;
    private string adots;

    private bool _isVisible;
    public eShowAnimation ShowAnimation = eShowAnimation.None;
    public eCloseAnimation CloseAnimation = eCloseAnimation.None;

    public bool isVisible
    {
        get { return _isVisible; }
        protected set { _isVisible = value; }
    }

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

    // Use this for initialization
    void Start()
    {

        dialogAnim = DialogBox.GetComponent<Animator>();
        InvokeRepeating("showDots", 0.5f, 0.5f);

    }

    private void showDots()
    {
        // Sequence per tick: '.', '..', '...', then '....' is reset to empty, so four ticks (two
        // seconds) make one full cycle.
        adots += ".";
        if (adots == "....")
        {
            adots = string.Empty;
        }
        dots.text = adots;
    }

    public void Close()
    {
        // Show starts the dots again.
        CancelInvoke("showDots");
        DialogMainCode.Close(DialogBox, CloseAnimation, RuntimeAnimatorController, dialogAnim);
        StartCoroutine(theEnd());
        // The order against StartCoroutine does not matter, because theEnd reads the flag only
        // after its half-second wait.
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

    public void Show()
    {
        isVisible = true;
        DialogMainCode.Show(DialogBox, ShowAnimation, RuntimeAnimatorController, dialogAnim);
        if (!IsInvoking("showDots"))
        {
            InvokeRepeating("showDots", 0.5f, 0.5f);
        }
    }
}
