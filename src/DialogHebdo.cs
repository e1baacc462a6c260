/*
 * Dialog variant showing the ranges of the weekly rewards. Show fills the texts from
 * WeeklyRewardManager before opening. Opening and closing toggle raycast blocking on HomeManager's
 * canvas group like the base class, and Close hides the box after 0.5 seconds unless it was
 * reopened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogHebdo : Dialog
{
	public static DialogHebdo Instance
	{
		get;
		private set;
	}

//Texts hebdo rewards
	[Header("Texts hebdo rewards")]
	public WeeklyRewardManager tdmi;
	/// <summary>
	/// Needs at least five entries: three coin ranges, then two XP ranges.
	/// </summary>
	public Text[] hebdoTxt;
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
		// Each text reads min, a dash, then max; for example a minimum of 100 and a maximum of 250
		// give "100 - 250".
		hebdoTxt[0].text = tdmi.GetMinCoinHebdoReward(0).ToString() +" - "+ tdmi.GetMaxCoinHebdoReward(0).ToString();
		hebdoTxt[1].text = tdmi.GetMinCoinHebdoReward(1).ToString() +" - "+ tdmi.GetMaxCoinHebdoReward(1).ToString();
		hebdoTxt[2].text = tdmi.GetMinCoinHebdoReward(2).ToString() +" - "+ tdmi.GetMaxCoinHebdoReward(2).ToString();
		// The XP texts use reward indices 1 and 2; index 0 has no XP text.
		hebdoTxt[3].text = tdmi.GetMinXPHebdoReward(1).ToString() +" - "+ tdmi.GetMaxXPHebdoReward(1).ToString();
		hebdoTxt[4].text = tdmi.GetMinXPHebdoReward(2).ToString() +" - "+ tdmi.GetMaxXPHebdoReward(2).ToString();
		HomeManager.Instance.canvasGroup.blocksRaycasts = false;
        isVisible = true;
		DialogMainCode.Show(DialogBox, ShowAnimation, RuntimeAnimatorController, dialogAnim);
	}
}
