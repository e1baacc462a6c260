/*
 * Standalone dialog, not derived from Dialog, tied to a GamePlateauManager. Show hides the
 * manager's boutonRetour and displays the box through DialogMainCode. Close hides the box after
 * 0.2 seconds and then calls the manager's actionToCall, while justClose deactivates the box at
 * once without that callback.
 */
using System.Collections;
using UnityEngine;

public class DialogHasLeft : MonoBehaviour
{

    private Animator dialogAnim;
	//Animator and object box
	public RuntimeAnimatorController RuntimeAnimatorController;
	public GameObject DialogBox;
    public GamePlateauManager gameManager;

	public eShowAnimation ShowAnimation = eShowAnimation.None;
	public eCloseAnimation CloseAnimation = eCloseAnimation.None;

	public static DialogHasLeft Instance
	{
		get;
		private set;
	}

	private bool _isVisible = false;
	public bool isVisible
	{
		get { return _isVisible; }
		protected set { _isVisible = value; }
	}

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			DestroyImmediate(Instance.gameObject);
			Instance = this;
			return;
		}
	}

	private void Start()
	{
        // The Animator comes from DialogBox and is passed to DialogMainCode by Show, Close and
        // justClose.
        dialogAnim = DialogBox.GetComponent<Animator>();
	}
	public void justClose (){
		isVisible = false;
		DialogMainCode.Close(DialogBox, CloseAnimation, RuntimeAnimatorController, dialogAnim);
		DialogBox.gameObject.SetActive(false);
	}
	public void Close ()
	{
		isVisible = false;
		DialogMainCode.Close(DialogBox, CloseAnimation, RuntimeAnimatorController, dialogAnim);
		StartCoroutine (theEnd());
	}
	IEnumerator theEnd(){
		yield return new WaitForSeconds (0.2f);
		if (!isVisible)
		{
			DialogBox.gameObject.SetActive(false);
		}
		// actionToCall runs after every Close, even when a Show during the delay kept the box
		// active.
		gameManager.actionToCall();
	}
	public void Show ()
	{
        isVisible = true;
		DialogMainCode.Show(DialogBox, ShowAnimation, RuntimeAnimatorController, dialogAnim);
		gameManager.boutonRetour.SetActive(false);
	}
}
