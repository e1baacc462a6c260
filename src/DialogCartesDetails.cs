/*
 * Dialog variant that, like the base class, turns off raycast blocking on HomeManager's canvas
 * group while shown and turns it back on when closed, and also calls turnOffBt on close. Closing
 * plays through DialogMainCode and hides the box 0.5 seconds later.
 */
using System.Collections;
using UnityEngine;

public class DialogCartesDetails : Dialog
{
	public static DialogCartesDetails Instance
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
        // Checked after the wait so that a Show in the meantime keeps the box active.
        if (!isVisible)
        {
            DialogBox.gameObject.SetActive(false);
        }
    }
	public override void Show()
	{
		HomeManager.Instance.canvasGroup.blocksRaycasts = false;
        isVisible = true;
		DialogMainCode.Show(DialogBox, ShowAnimation, RuntimeAnimatorController, dialogAnim);
	}
}
