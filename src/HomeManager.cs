/*
 * Drives the home menu. On start it removes networking objects left from a previous session,
 * clears session flags, seeds first-run audio and starting coins, and fills the XP bar, rank
 * badge, coin and MP counters and nickname from the shared scoreManager and PlayerPrefs. A
 * repeating connection poll enables the multiplayer buttons, and Escape closes open dialogs or
 * opens the quit dialog. Button handlers store match settings on PersistentManagerScript before
 * opening dialogs or loading scenes. Other code calls the add/rem methods to animate counters
 * toward new totals, and the XP animation then resets the bar bounds and reports rank changes to
 * RankChange.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using calvaVioGames;

public class HomeManager : MonoBehaviour {

    /// <summary>
    /// PlayerPrefs key read by Start's first-run checks. ApplyNickName writes a value from 15 to
    /// 1350 into it, so a player counts as new only while the key is absent; a missing key reads as
    /// 0, which also passes the &lt; 15 test.
    /// </summary>
    private const string _NEWPL = "nepl";

    [Header("Script Objects")]
    [SerializeField] private scoreManager scoreValues;
    public internetwificonnect connexion;

    [Header("test Objects")]
    public GameObject boutonsTest;
    public bool testActif;

    [Header("Vars")]
    public string LanguageState;

    public static HomeManager Instance { get; private set; }
    public CanvasGroup canvasGroup;

    [Header("Nickname")]
    public InputField InputNickname;
    public Text nickNameAffiche;
    /// <summary>
    /// PlayerPrefs key holding the saved nickname, read in Start and written by ApplyNickName.
    /// </summary>
    private const string NickNamePlayerPrefsKey = "aBUserNkName";

    [SerializeField]
    [Header("Reward")]
    public DailyRewardManager tdmi;
    GameObject dailyRewardUI;
    public Text[] rewardTxt;

    [SerializeField]
    [Header("Texts")]
    private Text versionTxt;

    public GameObject SmScLd;
    SimpleSceneLoad loadScript;
    bool canLoad = true;

    //Gestion de l'xp et de la monaie
    public Slider expBar;
    public Text expBarTxt;
    public Text tunBarTxt;
    public Text mpBarTxt;
    public GameObject rankLevel;
    public Sprite[] rankLevels;
    [Header("Scores")]
    public float animDelay = .05f;

    //Gestion des config au click sur l engrenage
    [Header("Config")]
    public Animator configAnim;

    [Header("Boutons")]
    public GameObject btML;
    public GameObject btMO;
    public Sprite boutonOn;
    public Sprite boutonOFF;
    /// <summary>
    /// Button currently showing the boutonOn sprite, set by the Goto methods and reverted by
    /// turnOffBt.
    /// </summary>
    public GameObject whatBtIsOn;
    public GameObject boutonUI;

    [Header("Pseudo")]
    public bool canPseudoChange;

    private void Awake()
    {
        // The newest HomeManager wins: if an Instance already exists, its whole game object is
        // destroyed immediately and this one replaces it.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            DestroyImmediate(Instance.gameObject);
            Instance = this;
        }
    }

    void Start()
    {
        // First run only (see _NEWPL): turns music and sound effects on in PlayerPrefs and starts
        // both players.
        if (!PlayerPrefs.HasKey(_NEWPL) && PlayerPrefs.GetInt(_NEWPL, 0) < 15)
        {
            PlayerPrefs.SetInt("mainMusic", 1);
            musicManager.Instance.MainPlayMusic();
            PlayerPrefs.SetInt("mainSFx", 1);
            soundManager.Instance.MainPlaySFx();
            PlayerPrefs.SetString("setsound", "on");
        }

        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // Objects from a previous networked session are found by name and destroyed if present.
        // The server flags below are then cleared, so the home screen starts with no running or
        // revenge match.
        GameObject thisBroadcast = GameObject.Find("ClientBroadcaster");
        if(thisBroadcast != null)
        {
            Destroy(thisBroadcast);
        }

        GameObject thisManager = GameObject.Find("Network Manager custom");
        if (thisManager != null)
        {
            Destroy(thisManager);
        }

        // reset serveur
        PersistentManagerScript.Instance.isRunning = false;
        PersistentManagerScript.Instance.isRevenge = false;


        if (versionTxt != null)
        {
            versionTxt.text = "v " + Application.version;
        }    
        // The loader object is activated before GetComponent so that loadScript is cached for
        // LoadScene.
        SmScLd.SetActive(true);
        loadScript = SmScLd.GetComponent<SimpleSceneLoad>();

        int Xps = scoreValues.Exper;
        int Tuns = scoreValues.Coins;
        int MPs = scoreValues.Mpoints;

        // A new player with fewer than 1 coin is granted 50 starting coins, and the counter shows
        // 50 directly.
        if (!PlayerPrefs.HasKey(_NEWPL) && PlayerPrefs.GetInt(_NEWPL, 0) < 15)
        {
          if (Tuns < 1)
            {
                Tuns = 50;
                scoreValues.FirstTimeAddCoins(Tuns);
            }
        }
        else
            Tuns = scoreValues.Coins;


        mpBarTxt.text = MPs.ToString();
        int currentRankCoef = scoreValues.getRankCoef();

        // The bar range covers the current rank: the minimum comes from getMinRank and the maximum
        // is the rank's maximum capped at expMaxDisplay. The label reads "XP/max" (120 XP with a
        // rank maximum of 200 gives "120/200") until XP exceeds expMaxDisplay, then shows the bare
        // number.
        expBar.maxValue = Mathf.Min(scoreValues.getMaxRank(currentRankCoef), scoreValues.expMaxDisplay);
        expBar.minValue = scoreValues.getMinRank(currentRankCoef);
        // rankLevels needs a sprite for every coefficient getRankCoef can return.
        rankLevel.GetComponent<Image>().sprite = rankLevels[currentRankCoef];

        expBar.value = Xps;
        expBarTxt.text = Xps.ToString() + (Xps > scoreValues.expMaxDisplay ? string.Empty : "/" + scoreValues.getMaxRank(currentRankCoef).ToString());
        tunBarTxt.text = Tuns.ToString();
        // testConnx is polled every 2 seconds, first after half a second, for as long as this
        // component runs.
        InvokeRepeating("testConnx", 0.5f, 2f);

        // The saved nickname fills both the label and the input field only when the key exists;
        // otherwise the scene's defaults stay.
        if (nickNameAffiche != null && PlayerPrefs.HasKey(NickNamePlayerPrefsKey))
        {
            nickNameAffiche.text = PlayerPrefs.GetString(NickNamePlayerPrefsKey);
            if (InputNickname != null)
            {
                InputNickname.text = PlayerPrefs.GetString(NickNamePlayerPrefsKey);
            }
        }
        if (testActif)
        {
            boutonsTest.SetActive(true);
        }
    }

    public void pseudoChange()
    {
        // The nickname dialog opens and the field takes focus only when canPseudoChange is set.
        if (canPseudoChange)
        {
            DialogPseudo.Instance.Show();
            InputNickname.ActivateInputField();
        }
    }

    void testConnx()
    {
        // Refreshes the connection state, then maps it to button availability: 0 disables both
        // buttons, 1 enables only btMO, and 2 enables both. Any other value leaves the buttons as
        // they were, and nothing happens when btML is unassigned.
        connexion.checkForConnection();

        if (btML != null)
        {
            if (connexion.iConnectState == 0)
            {
                btML.GetComponent<Button>().interactable = false;
                btMO.GetComponent<Button>().interactable = false;
            }
            else if (connexion.iConnectState == 1)
            {
                btML.GetComponent<Button>().interactable = false;
                btMO.GetComponent<Button>().interactable = true;
            }
            else if (connexion.iConnectState == 2)
            {
                btML.GetComponent<Button>().interactable = true;
                btMO.GetComponent<Button>().interactable = true;
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            escapeKeyAction();
        }

        // Uses GetKey, so the nickname is applied on every frame where Return is held while the
        // field is focused and non-empty.
        if (InputNickname != null && InputNickname.isFocused && InputNickname.text != string.Empty && Input.GetKey(KeyCode.Return))
        {
            ApplyNickName();
        }

        // Space toggles the test buttons whatever testActif says.
        if (Input.GetKeyDown(KeyCode.Space))
            if (boutonsTest.activeSelf)
            {
                boutonsTest.SetActive(false);

            }
            else
            {
                boutonsTest.SetActive(true);
            }
    }

    private void escapeKeyAction()
    {
        Scene activeScene = SceneManager.GetActiveScene();

        bool canApplyQuit = true;

        // A second Escape while the quit dialog is visible calls quitGame.
        if (DialogQuit.Instance != null && DialogQuit.Instance.isVisible)
        {
            DialogQuit.Instance.quitGame();
            canApplyQuit = false;
        }

        // The quit dialog opens only if none of these dialogs is visible at the moment of the
        // press. This check runs before the closes below, so a press that closes a dialog does not
        // also open the quit dialog. Every branch that reacts clears canApplyQuit.
        if (DialogQuit.Instance != null && DialogIA.Instance != null && DialogLocalMulti.Instance != null && DialogRanks.Instance != null
            && !DialogIA.Instance.isVisible && !DialogLocalMulti.Instance.isVisible && !DialogRanks.Instance.isVisible && !DialogPseudo.Instance.isVisible
            && !DialogInfoGold.Instance.isVisible && !DialogInfoXP.Instance.isVisible && !DialogInfoMP.Instance.isVisible
            && !DialogProfil.Instance.isVisible && !DialogHebdo.Instance.isVisible)
        {
            DialogQuit.Instance.Show();
            canApplyQuit = false;
        }

        if (DialogInfoGold.Instance != null && DialogInfoGold.Instance.isVisible)
        {
            DialogInfoGold.Instance.Close();
            canApplyQuit = false;
        }

        if (DialogInfoXP.Instance != null && DialogInfoXP.Instance.isVisible)
        {
            DialogInfoXP.Instance.Close();
            canApplyQuit = false;
        }

        if (DialogInfoMP.Instance != null && DialogInfoMP.Instance.isVisible)
        {
            DialogInfoMP.Instance.Close();
            canApplyQuit = false;
        }

        if (DialogPseudo.Instance != null && DialogPseudo.Instance.isVisible)
        {
            DialogPseudo.Instance.Close();
            canApplyQuit = false;
        }

        if (DialogIA.Instance != null && DialogIA.Instance.isVisible)
        {
            DialogIA.Instance.Close();
            canApplyQuit = false;
        }

        if (DialogLocalMulti.Instance != null && DialogLocalMulti.Instance.isVisible)
        {
            DialogLocalMulti.Instance.Close();
            canApplyQuit = false;
        }

        if (DialogRanks.Instance != null && DialogRanks.Instance.isVisible)
        {
            DialogRanks.Instance.Close();
            canApplyQuit = false;
        }

        if (DialogCartesDetails.Instance != null && DialogCartesDetails.Instance.isVisible)
        {
            DialogCartesDetails.Instance.Close();
            canApplyQuit = false;
        }

        if (DialogProfil.Instance != null && DialogProfil.Instance.isVisible)
        {
            DialogProfil.Instance.Close();
            canApplyQuit = false;
        }

        if (DialogHebdo.Instance != null && DialogHebdo.Instance.isVisible)
        {
            DialogHebdo.Instance.Close();
            canApplyQuit = false;
        }

        // Outside MainMenu, Escape returns to MainMenu when nothing above reacted, for example
        // when the dialog singletons are absent from the scene.
        if (activeScene.name != "MainMenu" && canApplyQuit)
        {
            SceneManager.LoadScene("MainMenu");
        }
    }

    public void ApplyNickName()
    {
        string userName;
        // The fallback name is "AB-" followed by the current seconds, minutes, hours, day, month
        // and two-digit year. It is used when the field is missing or empty, and either name is
        // saved under NickNamePlayerPrefsKey.
        userName = "AB-" + System.DateTime.Now.ToString("ssmmHHddMMyy");

        if (InputNickname != null && !string.IsNullOrEmpty(InputNickname.text))
        {
            userName = InputNickname.text;
            PlayerPrefs.SetString(NickNamePlayerPrefsKey, userName);
        }
        else
        {
            PlayerPrefs.SetString(NickNamePlayerPrefsKey, userName);
        }
        // Random.Range with ints excludes the upper bound, giving 15 to 1350. Any value of 15 or
        // more stops Start's first-run branches on later launches.
        PlayerPrefs.SetInt(_NEWPL, Random.Range(15, 1351));

        nickNameAffiche.text = userName;
        DialogPseudo.Instance.Close();
    }

    public void LoadScene(string scene)
    {
        if (canLoad)
        {
            // Looks up the SimpleSceneLoad by tag when the reference cached in Start is missing,
            // then hands the load to it.
            if (loadScript == null)
            {
                loadScript = GameObject.FindGameObjectWithTag("SimpleSceneLoad").GetComponent<SimpleSceneLoad>();
            }
            loadScript.LoadLevel(scene);
        }
    }

    public void turnOffBt()
    {
        // Reverts the button last highlighted by a Goto method to boutonOFF, and does nothing if
        // none was highlighted.
        if (whatBtIsOn != null)
        {
            whatBtIsOn.GetComponent<Image>().sprite = boutonOFF;
        }
    }

    public void GotoP1vsAI(GameObject bouton)
    {
        // Remembers the pressed button so turnOffBt can undo the highlight, then opens the AI
        // dialog.
        whatBtIsOn = bouton;
        bouton.GetComponent<Image>().sprite = boutonOn;
        DialogIA.Instance.Show();
    }

    public void GotoP1vsAIScene(int IALevel)
    {
        // Only records the AI level and no-cards mode for the match scene; no scene is loaded
        // here.
        PersistentManagerScript.Instance.IA_Level = IALevel;
        PersistentManagerScript.Instance.playWithCards = false;
    }

    public void GotoP1vsAISceneWcards(int IALevel)
    {
        PersistentManagerScript.Instance.IA_Level = IALevel;
        PersistentManagerScript.Instance.playWithCards = true;
    }

    public void GotoLocalP1vsP2(GameObject bouton)
    {
        whatBtIsOn = bouton;
        bouton.GetComponent<Image>().sprite = boutonOn;
        DialogLocalMulti.Instance.Show();
    }

    public void GotoLocalP1vsP2Scene(int HostClient)
    {
        PersistentManagerScript.Instance.playWithCards = true;
        // HostClient 1 means host and any other value means client. Cards are always on for local
        // play.
        PersistentManagerScript.Instance.startGameAsHost = (HostClient == 1 ? true : false);

    }

    public void GotoOnlineP1vsP2(GameObject bouton)
    {
        whatBtIsOn = bouton;
        bouton.GetComponent<Image>().sprite = boutonOn;
        // Cards mode is recorded before the check, even when the player lacks points. With fewer
        // than 2 Mpoints, DialogAddMp is shown instead of loading prematch.
        PersistentManagerScript.Instance.playWithCards = true;
        if (scoreValues.Mpoints < 2)
        {
            DialogAddMp.Instance.Show();
            return;
        }
        LoadScene("prematch");
    }

    public void seeRank()
    {
        
        // Fills six labels as "min - max" from GetMinMaxReward for tiers 0 through 5, then shows
        // the ranks dialog. rewardTxt needs at least six entries.
        rewardTxt[0].text = tdmi.GetMinMaxReward(0)[0].ToString() + " - " + tdmi.GetMinMaxReward(0)[1].ToString();
        rewardTxt[1].text = tdmi.GetMinMaxReward(1)[0].ToString() + " - " + tdmi.GetMinMaxReward(1)[1].ToString();
        rewardTxt[2].text = tdmi.GetMinMaxReward(2)[0].ToString() + " - " + tdmi.GetMinMaxReward(2)[1].ToString();
        rewardTxt[3].text = tdmi.GetMinMaxReward(3)[0].ToString() + " - " + tdmi.GetMinMaxReward(3)[1].ToString();
        rewardTxt[4].text = tdmi.GetMinMaxReward(4)[0].ToString() + " - " + tdmi.GetMinMaxReward(4)[1].ToString();
        rewardTxt[5].text = tdmi.GetMinMaxReward(5)[0].ToString() + " - " + tdmi.GetMinMaxReward(5)[1].ToString();
        DialogRanks.Instance.Show();
   
    }

    public void GotoShop()
    {
        SceneManager.LoadScene("Shop");
    }

    public void GotoCards()
    {
        SceneManager.LoadScene("Cartes");
    }

    public void UiOnOver(GameObject bouton)
    {
        // Hover enlarges the button to 1.2 scale; UiOnExit and UiOnHome restore it to 1.
        RectTransform rt = bouton.GetComponent<RectTransform>();
        rt.localScale = new Vector2(1.2f, 1.2f);
    }

    public void UiOnExit(GameObject bouton)
    {
        RectTransform rt = bouton.GetComponent<RectTransform>();
        rt.localScale = new Vector2(1f, 1f);
    }

    public void UiOnClick(GameObject bouton)
    {
        RectTransform rt = bouton.GetComponent<RectTransform>();
        rt.localScale = new Vector2(1.2f, 1.2f);
        soundManager.Instance.playFXSound(soundManager.Instance.tick);

        // Dispatch is by GameObject name; a name not listed only gets the enlarged scale and the
        // tick sound.
        switch (bouton.name)
        {
            case "BoutonCartes":
                GotoCards();
                break;
            case "BoutonShop":
                GotoShop();
                break;
            case "BoutonRateUs":
                RateAppBtn();
                break;
            case "BoutonsDeControleSon":
                musicManager.Instance.MuteMusic();
                soundManager.Instance.MuteSFx();
                break;
            case "BoutonsDeConfig":
                // Starts the ConfigOpen state a quarter of the way through its normalized time on
                // layer 0.
                configAnim.Play("ConfigOpen", 0, 0.25f);
                break;
            case "BoutonsDeControleHome":
                SceneManager.LoadScene("MainMenu");
                break;

        }
    }

    public void UiOnHome(GameObject bouton)
    {
        RectTransform rt = bouton.GetComponent<RectTransform>();
        rt.localScale = new Vector2(1f, 1f);
    }

    public void RateAppBtn()
    {
        Application.OpenURL("market://details?id=com.calvavio.artillerybattlefield");
    }

    public void showInfo(int info)
    {
        // 1 shows XP info, 2 shows gold and 3 shows MP. The other two dialogs are closed first so
        // only one stays open, and other values do nothing.
        switch (info)
        {
            case 1:
                DialogInfoGold.Instance.Close();
                DialogInfoMP.Instance.Close();
                DialogInfoXP.Instance.Show();
                break;
            case 2:
                DialogInfoMP.Instance.Close();
                DialogInfoXP.Instance.Close();
                DialogInfoGold.Instance.Show();
                break;
            case 3:
                DialogInfoGold.Instance.Close();
                DialogInfoXP.Instance.Close();
                DialogInfoMP.Instance.Show();
                break;
        }
    }

    public void addCoins(int amount, int currentCoins)
    {
        // The counting animation and the green flash run as separate coroutines at the same time.
        StartCoroutine(coinsAnim(amount, currentCoins, true));
        StartCoroutine(txtColorAdd(tunBarTxt));
    }

    public void remCoins(int amount, int currentCoins)
    {
        StartCoroutine(coinsAnim(amount, currentCoins, false));
        StartCoroutine(txtColorRem(tunBarTxt));
    }

    IEnumerator coinsAnim(int amount, int currentCoins, bool ajout)
    {
        if (ajout)
        {
            // Adding: i climbs from 1 to amount, and before each frame it jumps by 5000, 500, 50
            // and 5 wherever the jump stays below amount. With amount 60, the frames show
            // currentCoins plus 56, 57, 58, 59 and 60, so the last frame always equals
            // currentCoins + amount. An amount of 0 shows nothing.
            for (int i = 1; i <= amount;)
            {
                if (i + 5000 < amount)
                {
                    i += 5000;
                }
                if (i + 500 < amount)
                {
                    i += 500;
                }
                if (i + 50 < amount)
                {
                    i += 50;
                }
                if (i + 5 < amount)
                {
                    i += 5;
                }
                tunBarTxt.text = (currentCoins + i).ToString();
                yield return new WaitForSeconds(animDelay);
                i++;
            }
        }
        else
        {
            // Removing: i counts down from currentCoins toward currentCoins - amount using the
            // same jumps, and the label shows i itself. With 100 coins and amount 12, the target
            // is 88 and the frames read 95, 89, 88.
            for (int i = currentCoins; i >= currentCoins - amount;)
            {
                if (i - 5000 > currentCoins - amount)
                {
                    i -= 5000;
                }
                if (i - 500 > currentCoins - amount)
                {
                    i -= 500;
                }
                if (i - 50 > currentCoins - amount)
                {
                    i -= 50;
                }
                if (i - 5 > currentCoins - amount)
                {
                    i -= 5;
                }
                tunBarTxt.text = i.ToString();
                yield return new WaitForSeconds(animDelay);
                i--;
            }
        }
    }

    public void addExper(int amount, int currentExper)
    {
        StartCoroutine(ExperAnim(amount, currentExper, true));
    }

    public void remExper(int amount, int currentExper)
    {
        StartCoroutine(ExperAnim(amount, currentExper, false));
    }

    IEnumerator ExperAnim(int amount, int currentExper, bool ajout)
    {
        // The rank maximum and coefficient are read before animating, so they can be compared with
        // the values read afterward.
        int actualRank = scoreValues.getMaxRank(scoreValues.getRankCoef());
        int oldRankCoef = scoreValues.getRankCoef();
        // The "/max" suffix is dropped when the end value would pass expMaxDisplay.
        string actualRankLimit = (currentExper + amount > scoreValues.expMaxDisplay ? string.Empty : "/" + actualRank.ToString());

        if (ajout)
        {

            // Same stepping as coinsAnim but with only 50 and 5 jumps, so the bar and label end on
            // currentExper + amount.
            for (int i = 1; i <= amount;)
            {
                if (i + 50 < amount)
                {
                    i += 50;
                }
                if (i + 5 < amount)
                {
                    i += 5;
                }

                expBarTxt.text = (currentExper + i).ToString() + actualRankLimit;
                expBar.value = (currentExper + i);
                yield return new WaitForSeconds(animDelay);
                i++;
            }
        }
        else
        {
            // The removal suffix caps the shown maximum at expMaxDisplay.
            actualRankLimit = (currentExper - amount > scoreValues.expMaxDisplay ? string.Empty : "/" + Mathf.Min(actualRank, scoreValues.expMaxDisplay).ToString());

            for (int i = currentExper; i >= currentExper - amount;)
            {
                if (i - 50 > currentExper - amount)
                {
                    i -= 50;
                }
                if (i - 5 > currentExper - amount)
                {
                    i -= 5;
                }
                expBarTxt.text = i.ToString() + actualRankLimit;
                expBar.value = (i);
                yield return new WaitForSeconds(animDelay);
                i--;
            }
        }

        // After the animation, the bar bounds, badge and label are rebuilt from scoreValues.Exper,
        // so the final label shows the stored value rather than the last animated one.
        int newRankCoef = scoreValues.getRankCoef();
        int newRank = scoreValues.getMaxRank(newRankCoef);
        string rankLimit = (scoreValues.Exper > scoreValues.expMaxDisplay) ? string.Empty : "/" + newRank.ToString();
        expBar.maxValue = Mathf.Min(newRank, scoreValues.expMaxDisplay);
        expBar.minValue = scoreValues.getMinRank(newRankCoef);

        rankLevel.GetComponent<Image>().sprite = rankLevels[newRankCoef];
        expBarTxt.text = scoreValues.Exper.ToString() + rankLimit;

        // A higher rank maximum than at the start plays upRank and a lower one plays downRank,
        // each given the old and new coefficients. Equal maxima show nothing.
        if (newRank > actualRank)
        {
            RankChange.Instance.upRank(oldRankCoef, newRankCoef);
        }
        else if (newRank < actualRank)
        {
            RankChange.Instance.downRank(oldRankCoef, newRankCoef);
        }
    }

    public void addMPs(int amount, int currentMps)
    {
        StartCoroutine(MpsAnim(amount, currentMps, true));
        StartCoroutine(txtColorAdd(mpBarTxt));
    }

    public void remMPs(int amount, int currentMps)
    {
        StartCoroutine(MpsAnim(amount, currentMps, false));
        StartCoroutine(txtColorRem(mpBarTxt));
    }

    /// <summary>
    /// Same stepping as coinsAnim, applied to the MP label.
    /// </summary>
    IEnumerator MpsAnim(int amount, int currentMps, bool ajout)
    {
        if (ajout)
        {
            for (int i = 1; i <= amount;)
            {
                if (i + 5000 < amount)
                {
                    i += 5000;
                }
                if (i + 500 < amount)
                {
                    i += 500;
                }
                if (i + 50 < amount)
                {
                    i += 50;
                }
                if (i + 5 < amount)
                {
                    i += 5;
                }
                mpBarTxt.text = (currentMps + i).ToString();
                yield return new WaitForSeconds(animDelay);
                i++;
            }
        }
        else
        {
            for (int i = currentMps; i >= currentMps - amount;)
            {
                if (i - 5000 > currentMps - amount)
                {
                    i -= 5000;
                }
                if (i - 500 > currentMps - amount)
                {
                    i -= 500;
                }
                if (i - 50 > currentMps - amount)
                {
                    i -= 50;
                }
                if (i - 5 > currentMps - amount)
                {
                    i -= 5;
                }
                mpBarTxt.text = i.ToString();
                yield return new WaitForSeconds(animDelay);
                i--;
            }
        }
    }

    IEnumerator txtColorAdd(Text barTxt)
    {
        // Flashes the label over nine 0.1-second steps, green on even steps and white on odd ones.
        // It ends white after about 0.9 seconds.
        for (int i = 1; i <= 9;)
        {
            if (i % 2 == 0)
            {
                barTxt.color = new Color32(135, 255, 0, 255);
            }
            else
            {
                barTxt.color = new Color32(255, 255, 255, 255);
            }
            yield return new WaitForSeconds(0.1f);
            i++;
        }
    }

    IEnumerator txtColorRem(Text barTxt)
    {
        // Same nine-step flash with red on even steps; it also ends white.
        for (int i = 1; i <= 9;)
        {
            if (i % 2 == 0)
            {
                barTxt.color = new Color32(255, 0, 0, 255);
            }
            else
            {
                barTxt.color = new Color32(255, 255, 255, 255);
            }
            yield return new WaitForSeconds(0.1f);
            i++;
        }
    }

    public void showConsole()
    {
    }

    public void gotoNotif()
    {
        SceneManager.LoadScene("DemoScene");
    }
}
