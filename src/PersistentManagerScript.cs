using UnityEngine;

/// <summary>
/// Values carried from one scene to the next (sound state, game choices, scores from before a
/// match). The first instance survives scene loads and later copies destroy themselves.
/// </summary>
public class PersistentManagerScript : MonoBehaviour
{
    public static PersistentManagerScript Instance { get; private set; }

    [Header("Son")]
    public string muteState = "on";

    [Header("Partie")]
    public bool isRevenge;
    public bool isRunning;
    public bool startGameAsHost;
    public bool playWithCards;
    public int IA_Level;

    [Header("Scores avant la partie")]
    public int animExpr;
    public int animCoin;
    public int animRankCoef;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
