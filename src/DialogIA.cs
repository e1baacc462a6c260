/*
 * Dialog variant that turns off raycast blocking on HomeManager's canvas group while shown and
 * restores it on close. It also calls turnOffBt on close and deactivates the box 0.5 seconds after
 * closing unless Show ran again.
 */
using System.Collections;
using UnityEngine;

public class DialogIA : Dialog
{
	public static DialogIA Instance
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

	public override void Close()
	{
		isVisible = false;
        DialogMainCode.Close(DialogBox, CloseAnimation, RuntimeAnimatorController, dialogAnim);
		HomeManager.Instance.turnOffBt();
		HomeManager.Instance.canvasGroup.blocksRaycasts = true;
        StartCoroutine(theEnd());
	}
    IEnumerator theEnd(){
        yield return new WaitForSeconds(0.5f);
        if (!isVisible)
        {
            DialogBox.gameObject.SetActive(false);
        }
    }
	public override void Show()
	{
		// Raycast blocking is cleared before the box appears and restored in Close.
		HomeManager.Instance.canvasGroup.blocksRaycasts = false;
        isVisible = true;
		DialogMainCode.Show(DialogBox, ShowAnimation, RuntimeAnimatorController, dialogAnim);
	}
}
