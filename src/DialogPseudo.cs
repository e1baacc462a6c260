using UnityEngine;
using System.Collections;

/// <summary>
/// Standalone dialog that holds its own animation settings.
/// </summary>
public class DialogPseudo : MonoBehaviour
{

    public static DialogPseudo Instance { get; private set; }

    Animator dialogAnim;
    public RuntimeAnimatorController RuntimeAnimatorController;

    public GameObject DialogBox; // this is dialog transform itself


    /// <summary>
    /// Public so the visible state shows in the Inspector, but the property setter is protected.
    /// </summary>
    public bool _isVisible;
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
            // The newest instance replaces the old one and destroys its object immediately.
            DestroyImmediate(Instance.gameObject);
            Instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {

        // The Animator has to be on the box itself; it is read once here.
        dialogAnim = DialogBox.GetComponent<Animator>();
    }

    public void Close()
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

    public void Show()
    {
        isVisible = true;
        DialogMainCode.Show(DialogBox, ShowAnimation, RuntimeAnimatorController, dialogAnim);
    }
}
