using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "rewarded" panel of the daily gifts and weekly chests: shows what was won and credits it
/// through scoreManager. The gifts are credited here and nowhere else.
/// </summary>
public class RewardController : MonoBehaviour
{
    [Header("Montants gagnés")]
    public Text coinsTxt;
    public Text xpTxt;
    public Text mpTxt;

    // Daily coin gift.
    public void StartCoinReward(int coins)
    {
        showAmounts(coins, 0, 0);
        soundManager.Instance.playFXSound(soundManager.Instance.rewarded);
        credit(coins, 0, 0);
    }

    // Daily MP gift.
    public void StartMPReward(int mps)
    {
        showAmounts(0, 0, mps);
        soundManager.Instance.playFXSound(soundManager.Instance.rewardedmp);
        credit(0, 0, mps);
    }

    // Chest 1: coins.
    public void StartKeyRewardC1(int coins)
    {
        showAmounts(coins, 0, 0);
        soundManager.Instance.playFXSound(soundManager.Instance.rewarded);
        credit(coins, 0, 0);
    }

    // Chest 2: coins and XP.
    public void StartKeyRewardC2(int coins, int xp)
    {
        showAmounts(coins, xp, 0);
        soundManager.Instance.playFXSound(soundManager.Instance.rewarded);
        credit(coins, xp, 0);
    }

    // Chest 3: coins, XP and MP.
    public void StartKeyRewardC3(int coins, int xp, int mps)
    {
        showAmounts(coins, xp, mps);
        soundManager.Instance.playFXSound(soundManager.Instance.rewarded);
        soundManager.Instance.playFXSound(soundManager.Instance.rewardedmp);
        credit(coins, xp, mps);
    }

    /// <summary>
    /// Hides the panel (its close button).
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
    }

    // Only the lines of what was won are shown.
    private void showAmounts(int coins, int xp, int mps)
    {
        showLine(coinsTxt, coins);
        showLine(xpTxt, xp);
        showLine(mpTxt, mps);
    }

    private void showLine(Text txt, int amount)
    {
        txt.text = "+" + amount.ToString();
        txt.gameObject.SetActive(amount > 0);
    }

    private void credit(int coins, int xp, int mps)
    {
        if (coins > 0)
        {
            soundManager.Instance.playFXSound(soundManager.Instance.coins);
            scoreManager.Instance.animAdd(coins, "coin");
        }
        if (xp > 0)
        {
            scoreManager.Instance.animAdd(xp, "expr");
        }
        if (mps > 0)
        {
            scoreManager.Instance.animAdd(mps, "mp");
        }
    }
}
