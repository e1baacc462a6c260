/*
 * Dialog variant that hands showing and closing to DialogMainCode and deactivates the box half a
 * second after Close, unless Show ran during the wait. Unlike the base class it leaves
 * HomeManager's blocksRaycasts untouched.
 */
using System.Collections;
using UnityEngine;

public class DialogAddMp : Dialog
{
	public static DialogAddMp Instance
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
		isVisible = false;
		DialogMainCode.Close(DialogBox, CloseAnimation, RuntimeAnimatorController, dialogAnim);
		StartCoroutine(theEnd());
	}
	IEnumerator theEnd(){
		// turnOffBt runs right away, before the wait.
		HomeManager.Instance.turnOffBt();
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
