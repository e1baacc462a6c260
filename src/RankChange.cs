using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rank-change panel: shows the old and the new rank icon when the experience crosses a rank
/// band, with the rank up or rank down sound.
/// </summary>
public class RankChange : MonoBehaviour
{
    public static RankChange Instance { get; private set; }

    [Header("Panneau")]
    public GameObject rankChangePanel;
    public Image oldRankImage;
    public Image newRankImage;

    [Header("Sprites des 6 rangs")]
    public Sprite[] rankSprites;

    void Awake()
    {
        Instance = this;
    }

    public void upRank(int oldCoef, int newCoef)
    {
        showPanel(oldCoef, newCoef);
        soundManager.Instance.playFXSound(soundManager.Instance.rankUpgrade);
    }

    public void downRank(int oldCoef, int newCoef)
    {
        showPanel(oldCoef, newCoef);
        soundManager.Instance.playFXSound(soundManager.Instance.rankDowngrade);
    }

    /// <summary>
    /// Hides the panel (its close button).
    /// </summary>
    public void Close()
    {
        rankChangePanel.SetActive(false);
    }

    private void showPanel(int oldCoef, int newCoef)
    {
        oldRankImage.sprite = rankSprites[oldCoef];
        newRankImage.sprite = rankSprites[newCoef];
        rankChangePanel.SetActive(true);
    }
}
