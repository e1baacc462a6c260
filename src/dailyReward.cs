/*
 * Drives the home-screen daily coin and daily MP buttons by polling DailyRewardManager on a
 * repeating Invoke. When a reward is available the matching button is enabled. Otherwise a
 * countdown is shown, and polling switches between every five seconds and every second as the wait
 * gets short. Pressing a button resets that reward's timer in DailyRewardManager and plays the
 * reward through RewardController after half a second. Nothing is set up unless onHomeDisplay is
 * true.
 */
using System.Collections;
using System.Collections.Generic;
using calvaVioGames;
using UnityEngine;
using UnityEngine.UI;

public class dailyReward : MonoBehaviour
{
    [Header("on Home")]
    public bool onHomeDisplay;

    [Header("UI")]
    public GameObject rewardedUI;

    [Header("Daily coins")]
    public GameObject dailyCnRewardUI;
    public GameObject HiddenBtn;
    public GameObject openTxt1;

    [Header("Daily MP")]
    public GameObject dailyMpRewardUI;
    public GameObject openTxt2;

    [Header("Texts")]
    public Text rewardText;

    public Text coinsTxt;

    [Header("Animations")]
    private Animator dailyRewardAnim;
    private Button dailyRewardBtn;

    private RewardController rewardControl;

    /// <summary>
    /// Record which polling rate is scheduled, so updateEverySec reschedules only when the rate
    /// must change.
    /// </summary>
    private bool runOnOneSec;
    private bool runOnFiveSec;

    /// <summary>
    /// Latch that lets the enable-button block in updateEverySec run once per availability window.
    /// It is cleared whenever the coin reward is unavailable.
    /// </summary>
    private bool passedUpd2;

    private IEnumerator coroutine1;
	private IEnumerator coroutine2;

    private void Start()
    {
        if (onHomeDisplay)
        {
            // The Animator and Button come from dailyCnRewardUI, so that object must carry both.
            // When onHomeDisplay is false they stay null and updateEverySec is never scheduled.
            dailyRewardAnim = dailyCnRewardUI.GetComponent<Animator>();
            dailyRewardBtn = dailyCnRewardUI.GetComponent<Button>();
            rewardControl = rewardedUI.GetComponent<RewardController>();

            rewardedUI.SetActive(false);
            openTxt1.SetActive(false);
            openTxt2.SetActive(false);
            dailyRewardAnim.enabled = false;
            dailyRewardBtn.interactable = false;
            HiddenBtn.SetActive(false);

            // Starts polling at the slow rate; the first tick sets the real state 0.1 s later.
            fiveSecondsRun();
        }
    }

    private void oneSecondsRun()
    {
        runOnOneSec = true;
        runOnFiveSec = false;

        // CancelInvoke first, so only one repeating updateEverySec is scheduled at a time.
        CancelInvoke("updateEverySec");
        InvokeRepeating("updateEverySec", 0.1f, 1);
    }

    private void fiveSecondsRun()
    {
        runOnOneSec = false;
        runOnFiveSec = true;

        CancelInvoke("updateEverySec");
        InvokeRepeating("updateEverySec", 0.1f, 5);
    }

    private void updateEverySec()
    {
		//MP rewarded
		if (DailyRewardManager.Instance.CanMPRewardNow ())
        {
			// Activates only when hidden, so the panel is not re-activated on every tick.
			if (!dailyMpRewardUI.activeSelf) {
				dailyMpRewardUI.SetActive (true);
				openTxt2.SetActive (true);
			}
        }else{
			dailyMpRewardUI.SetActive (false);
			openTxt2.SetActive (false);
		}

		if (DailyRewardManager.Instance.CanRewardNow ()) {
			if (!passedUpd2) {
				passedUpd2 = true;
				// Thanks to passedUpd2, CancelAll runs once each time the coin reward becomes
				// available, not on every poll.
				DailyRewardManager.Instance.CancelAll ();
				rewardText.text = string.Empty;
				dailyRewardAnim.enabled = true;
				dailyRewardBtn.interactable = true;
				HiddenBtn.SetActive (false);
				openTxt1.SetActive (true);
			}
		} else {
			passedUpd2 = false;
			dailyRewardAnim.enabled = false;
			dailyRewardBtn.interactable = false;
			HiddenBtn.SetActive (true);
			openTxt1.SetActive (false);

			// Format and rate by remaining time: under a minute shows e.g. "42 s", under an hour
			// shows "12 min 5 s" with one-second polling, and otherwise shows "3H 07min" with
			// five-second polling. TimeSpan.Minutes is 0 to 59, so the middle branch takes every
			// remaining case with Hours below 1.
			if (DailyRewardManager.Instance.TimeUntilNextReward.Hours < 1 && DailyRewardManager.Instance.TimeUntilNextReward.Minutes < 1) {
				if (!runOnOneSec) {
					oneSecondsRun ();
				}
				string seconds = DailyRewardManager.Instance.TimeUntilNextReward.Seconds.ToString ();
				rewardText.text = seconds + " s";
			} else if (DailyRewardManager.Instance.TimeUntilNextReward.Hours < 1 &&
			         DailyRewardManager.Instance.TimeUntilNextReward.Minutes < 60) {
				if (!runOnOneSec) {
					oneSecondsRun ();
				}
				string minutes = DailyRewardManager.Instance.TimeUntilNextReward.Minutes.ToString ("0");
				string seconds = DailyRewardManager.Instance.TimeUntilNextReward.Seconds.ToString ();
				rewardText.text = minutes + " min " + seconds + " s";
			} else {
				if (!runOnFiveSec) {
					fiveSecondsRun ();
				}
				string hours = DailyRewardManager.Instance.TimeUntilNextReward.Hours.ToString ();
				string minutes = DailyRewardManager.Instance.TimeUntilNextReward.Minutes.ToString ("00");
				rewardText.text = hours + "H " + minutes + "min";
			}
		}
    }

    public void DailyRewardBtn()
    {
        dailyRewardAnim.enabled = false;
        dailyRewardBtn.interactable = false;
        HiddenBtn.SetActive(true);
        openTxt1.SetActive(false);
		// The timer is reset before the reward is rolled and shown, so the next poll already sees
		// the reward as unavailable.
		DailyRewardManager.Instance.ResetNextRewardTime();
		StartCoinReward(DailyRewardManager.Instance.GetRandomReward());
    }

    private void StartCoinReward(int coins)
    {
		// Stops a pending MP reveal so it does not re-show the panel over the coin reward.
		if (coroutine2 != null)
            StopCoroutine(coroutine2);
        rewardedUI.SetActive(false);
        coroutine1 = RewardingCoins(0.5f, coins);
        StartCoroutine(coroutine1);
    }

    private IEnumerator RewardingCoins(float delay, int coins)
    {
        // The caller hid the panel; showing it again after the delay restarts it before
        // RewardController plays the coins.
        yield return new WaitForSeconds(delay);
        rewardedUI.SetActive(true);
        rewardControl.StartCoinReward(coins);
    }

	public void DailyMPRewardBtn()
	{
		dailyMpRewardUI.SetActive(false);
		openTxt2.SetActive(false);
		DailyRewardManager.Instance.ResetNextMPRewardTime();
		// The MP reward is the DailyMpoints amount from DailyRewardManager, while the coin reward
		// comes from GetRandomReward.
		StartMPReward(DailyRewardManager.Instance.DailyMpoints);
	}

	private void StartMPReward(int Mps)
	{
		if (coroutine1 != null)
			StopCoroutine(coroutine1);
		rewardedUI.SetActive(false);
		coroutine2 = RewardingMP(0.5f, Mps);
		StartCoroutine(coroutine2);
	}

	private IEnumerator RewardingMP(float delay, int Mps)
	{
		yield return new WaitForSeconds(delay);
		rewardedUI.SetActive(true);
		rewardControl.StartMPReward(Mps);
	}
}
