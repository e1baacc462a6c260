/*
 * Dialog variant whose Close starts the DialogMainCode close animation and hides the box half a
 * second later.
 */
using System.Collections;
using UnityEngine;

public class DialogCartes : Dialog
{
	public static DialogCartes Instance
	{
		get;
		private set;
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
		dialogAnim = DialogBox.GetComponent<Animator>();
	}
	public override void Close ()
	{
		DialogMainCode.Close(DialogBox, CloseAnimation, RuntimeAnimatorController, dialogAnim);
		StartCoroutine(theEnd());
	}
	IEnumerator theEnd(){
		yield return new WaitForSeconds(0.5f);
		// isVisible stays true during the wait and is cleared only here, so the flag cannot tell
		// whether the dialog was reopened; Show stops this coroutine instead.
		isVisible = false;
		if (!isVisible)
		{
			DialogBox.gameObject.SetActive(false);
		}
	}
	public override void Show ()
	{
		// A close still waiting to hide the box would hide the dialog shown again.
		StopAllCoroutines();
        isVisible = true;
		DialogMainCode.Show(DialogBox, ShowAnimation, RuntimeAnimatorController, dialogAnim);
	}
}
