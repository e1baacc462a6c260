/*
 * Runs a weekly chest panel. On Start it uses the weekday and three saved flags to decide whether
 * to reset the key count and show the panel, then updateButonActiv shows the chest art and enables
 * the button of each chest whose key threshold is met. A chest button calls HebdoRewardBtn, which
 * starts StartWeekReward. That coroutine marks this week's chest as opened, waits, rolls coins, XP
 * and MP from rank-scaled ranges, spends the keys through scoreManager and hands the amounts to
 * RewardController. The three saved flags link Start and StartWeekReward across sessions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeeklyRewardManager : MonoBehaviour
{
	// keys score max value by chest
    [SerializeField]
    [Header("Clefs par coffre")]
	private int coffre1 = 10;
    [SerializeField]
    private int coffre2 = 20;
    [SerializeField]
    private int coffre3 = 30;

    //config value
    [Header("Hebdo Reward Config")]
    public int coins_minRewardValue = 200;
    public int coins_maxRewardValue = 400;
    public int xp_minRewardValue = 25;
    public int xp_maxRewardValue = 37;
    public int mp_minRewardValue = 2;
    public int mp_maxRewardValue = 8;
	/// <summary>
	/// Multipliers applied to both ends of the coin and XP ranges in the Get...HebdoReward methods.
	/// </summary>
	public float HeboRewardCoinMulti = 1.2f;
	public float HeboRewardXpMulti = 1.1f;

    [Header("Boutons")]
    public Button bt1;
    public Button bt2;
    public Button bt3;

    [Header("Chanps clefs")]
    public Text Clef1;
    public Text Clef2;
    public Text Clef3;


    [Header("Hebdo sign")]
    public GameObject hebdoRewardUI;
    public GameObject HiddenKeysBtn;
    public Text keyRewardText;
    public GameObject openTxt3;
    public GameObject KeyRewardUI;

    [Header("Objets coffres")]
    public GameObject[] coffres;

    [Header("UI")]
    public GameObject rewardedUI;
    public GameObject sunburst;

    private RewardController rewardControl;
    private DateTime ClockInfoFromSystem;
    private DayOfWeek dayToday;

    // PREFS KEYS
    private const string _WEEKCOFSTARTED = "wekof";
    private const string _WEEKCOFOPEN = "wekofopn";
    private const string _WEEKCOFOPENDAY = "wekofopnday";

    private IEnumerator coroutine1;

    // Use this for initialization
    private void Start()
    {
        rewardControl = rewardedUI.GetComponent<RewardController>();

        ClockInfoFromSystem = System.DateTime.Now;
        dayToday = ClockInfoFromSystem.DayOfWeek;

        //set up today day Start of the week
        if (dayToday == DayOfWeek.Monday && PlayerPrefs.GetInt(_WEEKCOFSTARTED) == 0)
        {
            // A chest already opened this week, that is today, keeps the chest panel hidden. One
            // opened in an earlier week does not count.
            if (PlayerPrefs.GetInt(_WEEKCOFOPEN) == 1 && PlayerPrefs.GetString(_WEEKCOFOPENDAY) == ClockInfoFromSystem.ToString("yyyyMMdd"))
            {
                KeyRewardUI.SetActive(false);
            }
            else
            {
                // Reached only on a Monday after a chest was opened since the last reset, or when
                // the flag was never written. Setting the flag to 1 keeps later launches that day
                // from repeating the reset, and the key count starts again from zero.
                PlayerPrefs.SetInt(_WEEKCOFSTARTED, 1);
                PlayerPrefs.SetInt(_WEEKCOFOPEN, 0);

                scoreManager.Instance.ResetKeys();
                KeyRewardUI.SetActive(true);
            }
        }
        else
        {
            // Outside the reset, the panel stays hidden from a chest opening until a Monday reset
            // clears _WEEKCOFOPEN.
            if (PlayerPrefs.GetInt(_WEEKCOFOPEN) == 1)
            {
                KeyRewardUI.SetActive(false);
            }
            else
            {
                KeyRewardUI.SetActive(true);
            }
        }

        keyRewardText.text = scoreManager.Instance.Keys.ToString();
        Clef1.text = coffre1.ToString();
        Clef2.text = coffre2.ToString();
        Clef3.text = coffre3.ToString();

        // Runs after the texts so the chest art and buttons match the key count just read.
        updateButonActiv();
    }

    public void updateButonActiv()
    {
        // Thresholds are checked in rising order, and each passed one shows the next chest visual
        // and hides the previous. With 25 keys and the defaults 10/20/30, coffres[2] ends visible
        // and bt1 and bt2 are interactable.
        if (scoreManager.Instance.Keys >= coffre1)
        {
            coffres[1].SetActive(true);
            coffres[0].SetActive(false);
            HiddenKeysBtn.SetActive(true);
            KeyRewardUI.GetComponent<Animator>().enabled = true;
            bt1.interactable = true;
        }
        else
        {
            coffres[0].SetActive(true);
            KeyRewardUI.GetComponent<Animator>().enabled = false;
            bt1.interactable = false;
        }

        if (scoreManager.Instance.Keys >= coffre2)
        {
            coffres[2].SetActive(true);
            coffres[1].SetActive(false);
            HiddenKeysBtn.SetActive(true);
            KeyRewardUI.GetComponent<Animator>().enabled = true;
            bt2.interactable = true;
        }

        if (scoreManager.Instance.Keys >= coffre3)
        {
            coffres[3].SetActive(true);
            coffres[2].SetActive(false);
            HiddenKeysBtn.SetActive(true);
            KeyRewardUI.GetComponent<Animator>().enabled = true;
            bt3.interactable = true;
        }
    }

    public int GetMinCoinHebdoReward(int coffre)
    {
		int coef = scoreManager.Instance.getRankCoef ();
        // Example: rank coef 2, chest 1 and the defaults give (2+1) × 1.2 × 200 × (1+1) = 1440,
        // and the max counterpart gives 2880. The cast truncates toward zero.
        return (int)((coef + 1) * HeboRewardCoinMulti * coins_minRewardValue * (coffre + 1));
	}

    public int GetMaxCoinHebdoReward(int coffre)
    {
        int coef = scoreManager.Instance.getRankCoef();
        return (int)((coef + 1) * HeboRewardCoinMulti * coins_maxRewardValue * (coffre + 1));
    }

	public int GetMinXPHebdoReward(int coffre)
	{
		int coef = scoreManager.Instance.getRankCoef ();
        // For chest 0 at coef 0: 1 × 1.1 × 25 × 1 = 27.5, truncated to 27.
        return (int)((coef + 1) * HeboRewardXpMulti * xp_minRewardValue * (coffre + 1));
    }

    public int GetMaxXPHebdoReward(int coffre)
    {
        int coef = scoreManager.Instance.getRankCoef();
        return (int)((coef + 1) * HeboRewardXpMulti * xp_maxRewardValue * (coffre + 1));
    }

    public void HebdoRewardBtn(int coffreID)
    {
        rewardedUI.SetActive(false);
        // The reward panel is hidden first and shown again by the coroutine after the delay.
        coroutine1 = StartWeekReward(0.5f, coffreID);
        StartCoroutine(coroutine1);
    }

    private IEnumerator StartWeekReward(float delay, int coffreID)
    {
        // The opening is recorded before the wait and before the key check, so a chest press
        // counts as this week's opening whether or not a reward follows. Clearing _WEEKCOFSTARTED
        // arms the next Monday reset.
        PlayerPrefs.SetInt(_WEEKCOFOPEN, 1);
        PlayerPrefs.SetString(_WEEKCOFOPENDAY, DateTime.Now.ToString("yyyyMMdd"));
        PlayerPrefs.SetInt(_WEEKCOFSTARTED, 0);

        yield return new WaitForSeconds(delay);

        // UnityEngine.Random.Range with int arguments excludes the maximum, so coins fall in [min,
        // max−1]. Both rolls happen before the key check below.
        var Coins = UnityEngine.Random.Range(GetMinCoinHebdoReward(coffreID), GetMaxCoinHebdoReward(coffreID));
		var Exper = UnityEngine.Random.Range(GetMinXPHebdoReward(coffreID), GetMaxXPHebdoReward(coffreID));

        rewardedUI.SetActive(true);

        // Keys are checked again at award time. Chest 0 pays coins only, chest 1 pays coins and
        // XP, and chest 2 adds MP rolled from 2 to 7 with the defaults. Any other coffreID, or too
        // few keys, awards nothing.
        if (coffreID == 0 && scoreManager.Instance.Keys >= coffre1)
        {
            scoreManager.Instance.RemoveKeys(coffre1);
            rewardControl.StartKeyRewardC1(Coins);
        }
		else if (coffreID == 1 && scoreManager.Instance.Keys >= coffre2)
        {
            scoreManager.Instance.RemoveKeys(coffre2);
            rewardControl.StartKeyRewardC2(Coins, Exper);
        }
		else if (coffreID == 2 && scoreManager.Instance.Keys >= coffre3)
        {
            var MPoints = UnityEngine.Random.Range(mp_minRewardValue, mp_maxRewardValue);
            scoreManager.Instance.RemoveKeys(coffre3);
            rewardControl.StartKeyRewardC3(Coins, Exper, MPoints);
        }

        // The panel is hidden whichever branch ran, matching the state Start restores from
        // _WEEKCOFOPEN on the next launch.
        KeyRewardUI.SetActive(false);
    }
}
