/*
 * Keeps the player's keys, coins, experience and MP in PlayerPrefs, and applies match results and
 * rank lookups to them. Each value is stored scaled and offset by a per-resource pair of private
 * numbers. Coins, experience and MP are stored a second time with a different pair, and the
 * getters decode both copies, falling back to zero (or to the smaller value for MP) when they
 * disagree. The Add and Remove methods decode the current value through the properties, re-encode
 * the new total into both keys and schedule a delayed cloud save. winLose computes a match's
 * experience, coins and keys once per instance, and getRankCoef maps experience to the coefficient
 * other managers scale rewards by.
 */
using UnityEngine;

public class scoreManager : MonoBehaviour
{
    private const string _KEYS = "clef";

    private const string _COINS = "tune";
    private const string _SCOINS = "masar";

    private const string _EXPER = "xprc";
    private const string _SEXPER = "khobr";

    private const string _MISPO = "mspo";
    private const string _SMISPO = "mohem";

	/// <summary>
	/// Read and cleared by Start to apply the early-quit experience penalty.
	/// </summary>
	private const string haveQuitBeforeEndGame = "abHQbEG";
	private const string haveQuitBeforeEndGameLeveL = "abHQbEGLvl";

    [SerializeField]
    private bool onHome;

    [SerializeField]
    private int currentKeys;
    [SerializeField]
    private int currentCoins;
    [SerializeField]
    private int currentExper;
    [SerializeField]
    private int currentMP;

	private int clefs;
	private float xprc;
	private float tune;
	private float ud_xprc;
	private int ud_tune;
	/// <summary>
	/// Latch set by the first winLose call, so a match result is applied only once per instance.
	/// </summary>
	private bool estDejaPasse;

	public float tuneLoseVal;
	public int clefWinValMultiLoc;
	public int expMaxDisplay;

	/// <summary>
	/// ratMult scales every non-local match gain and the quit penalty; with the default 2 the
	/// amounts are doubled.
	/// </summary>
	[Header("ratio multiplicateur : final multiple de 2")]
	public int ratMult = 2;

	[Header("ratio multiplicateur Unités Détruites")]
	public float ratUDEasy = 0.25f;
	public float ratUDMedi = 0.5f;
	public float ratUDHard = 1f;

	[Header("valeurs de base")]
	public float XpWinVal = 2f;
	public float tuneWinVal = 5f;
	public float XpLoseVal = -1f;
	public int clefWinValIA1 = 1;
	public int clefWinValIA2 = 2;
	public int clefWinValIA3 = 3;
	public int clefWinValMultiOnl = 5;

	[Header("coefficient multiplicateur niveau")]
	public float cEasyWin = 1f;
	public float cEasyLose = 10f;
	public float cMediWin = 5f;
	public float cMediLose = 10f;
	public float cHardWin = 10f;
	public float cHardLose = 10f;
	public float cMultiplayerWin = 10f;
	public float cMultiplayerLose = 10f;

	/// <summary>
	/// Inclusive experience bands per rank, read by getRankCoef (indices 1 to 5) and by getMinRank
	/// and getMaxRank. Both arrays need six entries.
	/// </summary>
	[Header("niveau de rangs des grades")]
	public int[] expMaxVal = new int[6];
	public int[] expMinVal = new int[6];

	[Header("coef multiplicateur des grades sur les reward")]
	public int[] rewardCoef = new int[6];

    /// <summary>
    /// Assigned in Awake; the most recently awakened instance replaces any earlier one.
    /// </summary>
    public static scoreManager Instance { get; private set; }

    /// <summary>
    /// Each getter re-reads and decodes PlayerPrefs on every access and refreshes the serialized
    /// current field as it does so.
    /// </summary>
    public int Keys
    {
        get
        {
            return getCurrentKeys();
        }
        private set
        {
            currentKeys = value;
        }
    }

    public int Coins
    {
        get
        {
            return getCurrentCoins();
        }
        private set
        {
            currentCoins = value;
        }
    }

    public int Exper
    {
        get
        {
            return getCurrentExper();
        }
        private set
        {
            currentExper = value;
        }
    }

    public int Mpoints
    {
        get
        {
            return getCurrentMP();
        }
        private set
        {
            currentMP = value;
        }
    }

    void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
        {
            // The earlier instance's whole GameObject is destroyed at once and the newer one takes
            // over.
            DestroyImmediate(Instance.gameObject);
            Instance = this;
        }
    }

    void Start()
    {
		// Penalty for quitting a match before the end. Level 55 marks a human match, any other the
		// AI level of the match quit.
		if (PlayerPrefs.GetInt(haveQuitBeforeEndGame) == 1)
		{
			if (PlayerPrefs.GetInt(haveQuitBeforeEndGameLeveL) == 55)
			{
				// loseAmount returns a positive amount, which animRem removes from experience. If
				// HomeManager.Instance is null here nothing is removed, but the flags below are
				// still cleared.
				animRem(loseAmount("HUM", 0), "expr");
			}
			else
			{
				animRem(loseAmount("IA", PlayerPrefs.GetInt(haveQuitBeforeEndGameLeveL)), "expr");
			}

			PlayerPrefs.SetInt(haveQuitBeforeEndGameLeveL, 0);
			PlayerPrefs.SetInt(haveQuitBeforeEndGame, 0);
		}

    }

    public string inttohex(int intv)
    {
        // Uppercase hexadecimal without a prefix, e.g. 558 becomes "22E"; hextoint reverses it.
        return intv.ToString("X");
    }

    public int hextoint(string hexv)
    {
        int intv = 0;
        // An empty string, as for a key never written, yields 0; other non-hex text makes
        // int.Parse throw FormatException.
        if (hexv != string.Empty)
        {
            intv = int.Parse(hexv, System.Globalization.NumberStyles.HexNumber);
        }
        return intv;
    }

    public int getCurrentKeys()
    {
        int mod = PlayerPrefs.GetInt(_KEYS, 0);
        // The stored value is keys × 7 + 771, so 5 keys are saved as 806 and read back as (806 −
        // 771) / 7 = 5. A missing key gives (0 − 771) / 7 = −110, clamped to 0.
        int keys = (mod - magKPlu) / magKNum;
        currentKeys = Mathf.Max(0, keys); //KEEP wrong numbers or clamp lower to zero if hacker stuff
        return currentKeys;
    }

    public int getCurrentCoins()
    {
        int mod = PlayerPrefs.GetInt(_COINS, 0);
        string smod = PlayerPrefs.GetString(_SCOINS, string.Empty);

        // Example: 10 coins are saved as 10 × 3 + 139 = 169 and as the hex of 10 × 4 + 518 = 558,
        // "22E", and both decode to 10. With neither key written, the decodes are −46 and −129,
        // which disagree, so coins read as 0.
        int coins = (mod - magCPlu) / magCNum;
        int scoins = (hextoint(smod) - smaCPlu) / smaCNum;

        //KEEP wrong numbers and set coins to zero
        if (coins != scoins)
        {
            currentCoins = 0;
        }
        else
        {
            currentCoins = Mathf.Max(0, coins);
        }
        return currentCoins;
    }

    public int getCurrentExper()
    {
        int mod = PlayerPrefs.GetInt(_EXPER, 0);
        string smod = PlayerPrefs.GetString(_SEXPER, string.Empty);

        // Same scheme with 5/347 for the int key and 3/113 for the hex string; a mismatch also
        // reads as 0.
        int exper = (mod - magEPlu) / magENum;
        int sexper = (hextoint(smod) - smaEPlu) / smaENum;

        //KEEP wrong numbers and set exper to zero
        if (exper != sexper)
        {
            currentExper = 0;
        }
        else
        {
            currentExper = Mathf.Max(0, exper);
        }
        return currentExper;
    }

    public int getCurrentMP()
    {
        int mod = PlayerPrefs.GetInt(_MISPO, 0);
        int smod = PlayerPrefs.GetInt(_SMISPO, 0);

        // Both MP copies are ints. Unlike coins and experience, a mismatch is resolved by taking
        // the smaller decode, then clamping at 0.
        int mpc = (mod - magMPlu) / magMNum;
        int smpc = (smod - smaMPlu) / smaMNum;

        //KEEP wrong numbers or clamp lower to zero if hacker stuff
        currentMP = Mathf.Max(0, Mathf.Min(mpc, smpc));
        return currentMP;
    }

	/// <summary>
	/// Reads the current value for HomeManager's animation before adding, so the animation starts
	/// from the old total. If HomeManager.Instance is null nothing is added, and an unknown vtype
	/// does nothing.
	/// </summary>
	public void animAdd (int amount, string vtype)
	{
        if (HomeManager.Instance != null)
        {
            if (vtype == "coin")
            {
                HomeManager.Instance.addCoins(amount, Coins);
                AddCoins(amount);
            }
            else if (vtype == "expr")
            {
                //ANIMATION ON HOME
                HomeManager.Instance.addExper(amount, Exper);
                // ADD TO REAL BASE
                AddExper(amount);
            }
            else if (vtype == "mp")
            {
                //ANIMATION ON HOME
                HomeManager.Instance.addMPs(amount, Mpoints);
                // ADD TO REAL BASE
                AddMPs(amount);
            }
        }
    }

	/// <summary>
	/// Same shape as animAdd: values are removed only while a HomeManager instance exists.
	/// </summary>
	public void animRem (int amount, string vtype)
	{
        if (HomeManager.Instance != null)
        {
            if (vtype == "coin")
            {
                HomeManager.Instance.remCoins(amount, Coins);
                RemoveCoins(amount);
            }
            else if (vtype == "expr")
            {
                HomeManager.Instance.remExper(amount, Exper);
                RemoveExper(amount);
            }
            else if (vtype == "mp")
            {
                HomeManager.Instance.remMPs(amount, Mpoints);
                RemoveMPs(amount);
            }
        }
    }

	public int loseAmount (string humanIA, int IALevel)
	{
		float amnt = 0f;

		if (humanIA == "IA")
		{
			switch (IALevel) 
			{
			case 0:
				amnt = XpLoseVal * cEasyLose;
				break;
			case 1:
				amnt = XpLoseVal * cMediLose;
				break;
			case 2:
				amnt = XpLoseVal * cHardLose;
				break;
			default:
				amnt = XpLoseVal * cHardLose;
				break;
			}
		} 
		else
		{
			amnt = XpLoseVal * cMultiplayerLose;
		}

		// The float is truncated before scaling and the sign dropped, so with the defaults an easy
		// loss gives Abs((int)(−1 × 10) × 2) = 20. Any IALevel above 2 uses the hard coefficient.
		return System.Math.Abs((int)amnt * ratMult);
	}

	/// <summary>
	/// Applies one match's result: picks base experience, coins, a destroyed-unit ratio and keys
	/// from mode and outcome, sends the breakdown to GameInterfaceManager, then writes the totals.
	/// Example, a medium AI win with 4 destroyed units and the defaults: xprc 10, tune 25, ratio
	/// 0.5, keys 2, ud_xprc = 4 × 1.5 × 0.5 = 3, ud_tune = 30, giving (10 + 3) × 2 = 26 experience
	/// and (25 + 30) × 2 = 110 coins.
	/// </summary>
	public void winLose (bool haveWon, int nbrDestroyedUnit, string humanIA, bool localMulti) 
	{
		if (!estDejaPasse) 
		{
			estDejaPasse = true;

            //pour eviter l'animation de la barre self.fill que le param loseAmount
            PersistentManagerScript.Instance.animExpr = Exper;
            PersistentManagerScript.Instance.animCoin = Coins;
            PersistentManagerScript.Instance.animRankCoef = getRankCoef ();

			clefs = 0;

			float ratioUnitesDetruites = ratUDHard;

			if (humanIA == "IA")
			{
				GameInterfaceManager.Instance.multiPlayerGame = false;

				if (haveWon) {
					PlayerPrefs.SetInt ("vctr", PlayerPrefs.GetInt ("vctr", 0) + 1);

					// An IA_Level outside 0 to 2 matches no case, leaving xprc, tune and keys at
					// zero with the hard ratio.
					switch (PersistentManagerScript.Instance.IA_Level)
					{
					case 0:
						xprc = XpWinVal * cEasyWin;
						tune = tuneWinVal * cEasyWin;
						ratioUnitesDetruites = ratUDEasy;
						clefs = clefWinValIA1;
						break;
					case 1:
						xprc = XpWinVal * cMediWin;
						tune = tuneWinVal * cMediWin;
						ratioUnitesDetruites = ratUDMedi;
						clefs = clefWinValIA2;
						break;
					case 2:
						xprc = XpWinVal * cHardWin;
						tune = tuneWinVal * cHardWin;
						ratioUnitesDetruites = ratUDHard;
						clefs = clefWinValIA3;
						break;
					}

				} else {
					PlayerPrefs.SetInt ("dfts", PlayerPrefs.GetInt ("dfts", 0) + 1);
					switch (PersistentManagerScript.Instance.IA_Level)
					{
					case 0:
						xprc = XpLoseVal * cEasyLose;
						tune = tuneLoseVal * cEasyLose;
						ratioUnitesDetruites = ratUDEasy;
						clefs = 0;
						break;
					case 1:
						xprc = XpLoseVal * cMediLose;
						tune = tuneLoseVal * cMediLose;
						ratioUnitesDetruites = ratUDMedi;
						clefs = 0;
						break;
					case 2:
						xprc = XpLoseVal * cHardLose;
						tune = tuneLoseVal * cHardLose;
						ratioUnitesDetruites = ratUDHard;
						clefs = 0;
						break;					
					}
				}

			} else {// CAS MULTIJOUEUR

				GameInterfaceManager.Instance.multiPlayerGame = true;

				if (haveWon) {
					if (localMulti) {
						PlayerPrefs.SetInt ("vctrlm", PlayerPrefs.GetInt ("vctrlm", 0) + 1);
						// A local multiplayer win grants a flat 1 experience and 1 coin with no
						// keys, and a local loss grants nothing; only an online win grants keys.
						xprc = 1f;
						tune = 1f;
					} else {
						PlayerPrefs.SetInt ("vctrom", PlayerPrefs.GetInt ("vctrom", 0) + 1);
						xprc = XpWinVal * cMultiplayerWin;
						tune = tuneWinVal * cMultiplayerWin;
						clefs = clefWinValMultiOnl;
					}
				} else {
					if (localMulti) {
						PlayerPrefs.SetInt ("dftslm", PlayerPrefs.GetInt ("dftslm", 0) + 1);
						xprc = 0f;
						tune = 0f;
					} else {
						PlayerPrefs.SetInt ("dftsom", PlayerPrefs.GetInt ("dftsom", 0) + 1);
						xprc = XpLoseVal * cMultiplayerLose;
						tune = tuneLoseVal * cMultiplayerLose;
					}
				}
			}

			int amountd = 0;
			int amountc = 0;

			// Local matches skip the destroyed-unit bonus and ratMult.
			if (localMulti) 
			{
				ud_xprc = 0;
				ud_tune = 0;

				GameInterfaceManager.Instance.xprc = (int)xprc;
				GameInterfaceManager.Instance.tune = (int)tune;
				GameInterfaceManager.Instance.ud_xprc = 0;
				GameInterfaceManager.Instance.ud_tune = 0;
				GameInterfaceManager.Instance.nbrDestroyedUnit = nbrDestroyedUnit;
				GameInterfaceManager.Instance.clefs = 0;

				amountd = ((int)xprc);
				amountc = ((int)tune);

			} else { 
				// For display, (int)xprc is truncated before ratMult, while amountd adds the float
				// parts first and truncates once.
				ud_xprc = nbrDestroyedUnit * 1.5f * ratioUnitesDetruites;
				ud_tune = (int)(nbrDestroyedUnit * 15 * ratioUnitesDetruites);

				GameInterfaceManager.Instance.xprc = (int)xprc * ratMult;
				GameInterfaceManager.Instance.tune = (int)tune * ratMult;
				GameInterfaceManager.Instance.ud_xprc = (int)(ud_xprc * ratMult);
				GameInterfaceManager.Instance.ud_tune = ud_tune * ratMult;
				GameInterfaceManager.Instance.nbrDestroyedUnit = nbrDestroyedUnit;
				GameInterfaceManager.Instance.clefs = clefs;

				amountd = (int)((xprc + ud_xprc) * ratMult);
				amountc = (((int)tune) + ud_tune) * ratMult;
			}

			// Negative experience, as after a loss, goes through RemoveExper; coins and keys go
			// through the Add methods.
			if (amountd < 0) 
			{
				RemoveExper (amountd * -1);
			} else {
				AddExper (amountd);
			}

			AddCoins (amountc);
			AddKeys (clefs);

			// The leaderboard receives the total experience after this match, not the gain.
			updateExprToGPG (Exper);

		}
	}

	public int getRankCoef () 
	{
		int coef = 0;
		// Bands 1 to 5 are tested in order, and the first one containing Exper wins; values in no
		// band, including band 0, give 0. Example: with expMinVal[2] = 100 and expMaxVal[2] = 299,
		// 150 experience gives 2 unless band 1 also contains it. The result is written to the
		// rkcoef pref on every call.
		if(Exper >= expMinVal[1] &&  Exper <= expMaxVal [1])
		{
			coef = 1;
		}else if(Exper >= expMinVal[2] &&  Exper <= expMaxVal [2])
		{
			coef = 2;
		}else if(Exper >= expMinVal[3] &&  Exper <= expMaxVal [3])
		{
			coef = 3;
		}else if(Exper >= expMinVal[4] &&  Exper <= expMaxVal [4])
		{
			coef = 4;
		}else if(Exper >= expMinVal[5] &&  Exper <= expMaxVal [5])
		{
			coef = 5;
		}
		else
		{
			coef = 0;
		}
		PlayerPrefs.SetInt ("rkcoef", coef);
		return coef;
	}

	public int getMaxRank (int coef)
	{
		// coef indexes the array directly, so it must lie within the array's bounds.
		return expMaxVal[coef];
	}

	public int getMinRank (int coef)
	{
		return expMinVal[coef];
	}

    #region KEYS
    //CLEFS
    public void AddKeys(int amount)
    {
        // Re-encodes the new total; e.g. 3 keys plus 2 are saved as 5 × 7 + 771 = 806.
        int amo = (Keys + amount) * magKNum + magKPlu;

        PlayerPrefs.SetInt(_KEYS, amo);
    }

    public void RemoveKeys(int amount)
    {
        // Keys are removed only when enough are held; otherwise the call changes nothing.
        if (amount <= Keys)
        {
            int amo = (Keys - amount) * magKNum + magKPlu;
            amo = amo <= 0 ? 0 : amo;
            PlayerPrefs.SetInt(_KEYS, amo);
        }
    }

    public void ResetKeys()
    {
        // A stored 0 decodes to a negative number, which getCurrentKeys clamps to 0 keys.
        PlayerPrefs.SetInt(_KEYS, 0);
    }
    #endregion

    #region COINS
    //COINS
    public void FirstTimeAddCoins(int amount)
    {
        // Same encoding as AddCoins, but without scheduling a cloud save.
        int amo = (Coins + amount) * magCNum + magCPlu;

        int samo = (Coins + amount) * smaCNum + smaCPlu;

        PlayerPrefs.SetInt(_COINS, amo);
        PlayerPrefs.SetString(_SCOINS, inttohex(samo));
    }

    public void AddCoins(int amount)
    {
        int amo = (Coins + amount) * magCNum + magCPlu;

        int samo = (Coins + amount) * smaCNum + smaCPlu;

        PlayerPrefs.SetInt(_COINS, amo);
        PlayerPrefs.SetString(_SCOINS, inttohex(samo));

        // Each change cancels the pending save and schedules a new one a second later, so a burst
        // of changes triggers one SaveToCloud.
        CancelInvoke("SaveToCloud");
        Invoke("SaveToCloud", 1);
    }

    public void RemoveCoins(int amount)
    {
        // Applied only when the balance covers the amount; otherwise nothing changes and no save
        // is scheduled.
        if (amount <= Coins)
        {
            int amo = (Coins - amount) * magCNum + magCPlu;
            int samo = (Coins - amount) * smaCNum + smaCPlu;
            amo = amo <= 0 ? 0 : amo;
            samo = samo <= 0 ? 0 : samo;
            PlayerPrefs.SetInt(_COINS, amo);
            PlayerPrefs.SetString(_SCOINS, inttohex(samo));

            CancelInvoke("SaveToCloud");
            Invoke("SaveToCloud", 1);
        }
    }
    #endregion

    #region EXPERIENCE
    //EXPERIENCE
    public void AddExper(int amount)
    {
        int amo = (Exper + amount) * magENum + magEPlu;

        int samo = (Exper + amount) * smaENum + smaEPlu;

        PlayerPrefs.SetInt(_EXPER, amo);
        PlayerPrefs.SetString(_SEXPER, inttohex(samo));

        CancelInvoke("SaveToCloud");
        Invoke("SaveToCloud", 1);
    }

    public void RemoveExper(int amount)
    {
        // No balance check here: 5 experience minus 20 stores 272 and 68, both decode to −15, and
        // the getter clamps that to 0.
        int amo = (Exper - amount) * magENum + magEPlu;

        int samo = (Exper - amount) * smaENum + smaEPlu;

        amo = amo <= 0 ? 0 : amo;
        samo = samo <= 0 ? 0 : samo;
        PlayerPrefs.SetInt(_EXPER, amo);
        PlayerPrefs.SetString(_SEXPER, inttohex(samo));

        CancelInvoke("SaveToCloud");
        Invoke("SaveToCloud", 1);
    }
    #endregion

    #region MP
    //MP
    public void AddMPs(int amount)
    {
        int amo = (Mpoints + amount) * magMNum + magMPlu;

        int samo = (Mpoints + amount) * smaMNum + smaMPlu;

        PlayerPrefs.SetInt(_MISPO, amo);
        PlayerPrefs.SetInt(_SMISPO, samo);

        CancelInvoke("SaveToCloud");
        Invoke("SaveToCloud", 1);
    }

    public void RemoveMPs(int amount)
    {
        int amo = (Mpoints - amount) * magMNum + magMPlu;

        int samo = (Mpoints - amount) * smaMNum + smaMPlu;

        amo = amo <= 0 ? 0 : amo;
        samo = samo <= 0 ? 0 : samo;

        PlayerPrefs.SetInt(_MISPO, amo);
        PlayerPrefs.SetInt(_SMISPO, samo);

        CancelInvoke("SaveToCloud");
        Invoke("SaveToCloud", 1);
    }

	/// <summary>
	/// Scale and offset pairs for the stored values, as value × Num + Plu. The mag pair encodes the
	/// first copy and the sma pair the second, so changing any of them makes existing saves decode
	/// differently.
	/// </summary>
	private int magKNum = 7;
	private int magKPlu = 771;

	private int magCNum = 3;
	private int magCPlu = 139;

	private int smaCNum = 4;
	private int smaCPlu = 518;

	private int magENum = 5;
	private int magEPlu = 347;

	private int smaENum = 3;
	private int smaEPlu = 113;

	private int magMNum = 2;
	private int magMPlu = 253;

	private int smaMNum = 7;
	private int smaMPlu = 432;

    #endregion

    #region savetocloudandleaderboard
    /// <summary>
    /// Cloud saves and leaderboard updates are skipped unless PlayGamesScript reports an
    /// authenticated user.
    /// </summary>
    public void SaveToCloud()
    {
        if (PlayGamesScript.Instance.isAuthed)
        {
            PlayGamesScript.Instance.SaveToCloud();
        }
    }

    public void updateExprToGPG(int amount)
    {
        if (PlayGamesScript.Instance.isAuthed)
        {
            PlayGamesScript.AddScoreToLeaderboard("LEADERBOARD_ID_PLACEHOLDER", amount);
        }
    }
    #endregion
}
