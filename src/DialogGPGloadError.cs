/*
 * Dialog variant that uses DialogMainCode for showing and closing, then hides the box after a 0.5
 * second delay.
 */
using System.Collections;
using UnityEngine;

public class DialogGPGloadError : Dialog
{
	public static DialogGPGloadError Instance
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
		// Cleared before the coroutine starts so theEnd can tell whether Show ran during the
		// delay.
		isVisible = false;
		DialogMainCode.Close(DialogBox, CloseAnimation, RuntimeAnimatorController, dialogAnim);
		StartCoroutine(theEnd());
	}
	IEnumerator theEnd(){
		yield return new WaitForSeconds(0.5f);
		if (!isVisible)
		{
			DialogBox.gameObject.SetActive(false);
		}
	}
	public override void Show ()
	{
        isVisible = true;
		DialogMainCode.Show(DialogBox, ShowAnimation, RuntimeAnimatorController, dialogAnim);
	}
}
