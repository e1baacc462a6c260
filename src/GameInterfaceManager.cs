using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//
// Gere l'ensemble de l'interface de l'application de fin de jeu.
// Cad meme futur resultat, les boutons et les scores.
//
public class GameInterfaceManager : MonoBehaviour
{

  // Variable pour passer way infos entre les fenetres + logic
  public string SoundMuteState;
  public string LanguageState;
  public bool multiPlayerGame;
  const string haveQuitBeforeEndGame = "abHQbEG";
  const string nombredePartiesLancees = "abNbPL";

  [SerializeField]
  private GamePlateauManager gameManager;

  AudioSource musicAudioSource;




  /// <summary>
  /// Singleton access point. Awake replaces any earlier instance, so this always refers to the most
  /// recently awakened manager.
  /// </summary>
  public static GameInterfaceManager Instance { get; private set; }

  public void revanche()
  {
    SceneManager.LoadScene("SoloGame");
  }

  void Awake()
  {
    if (Instance == null) { Instance = this; }
    else
    {
      // A second manager destroys the older one rather than itself, so the newest scene's manager
      // wins.
      DestroyImmediate(Instance.gameObject);
      Instance = this;
    }
    // Difference entre main et game
    SoundMuteState = PlayerPrefs.GetString("setsound", "on");
    musicAudioSource = GetComponent<AudioSource>();

    // When the "mainMusic" preference is 0 (also the default when unset), the music is stopped
    // outright and the mute preference is not applied.
    if (PlayerPrefs.GetInt("mainMusic", 0) == 0)
    {
      MainMuteMusic();
    }
    else
    {
      // This toggles mute rather than setting it, so the result depends on the AudioSource's
      // starting mute state.
      if (SoundMuteState == "off") { musicAudioSource.mute = !musicAudioSource.mute; };


    }




  }

  public void MainMuteMusic()
  {
    musicAudioSource.Stop();
  }
  void Start()
  {
    // Counts launched games in PlayerPrefs. The count starts at 0 when the key is absent.
    PlayerPrefs.SetInt(nombredePartiesLancees, PlayerPrefs.GetInt(nombredePartiesLancees, 0) + 1);
    PersistentManagerScript.Instance.muteState = SoundMuteState;
    Screen.sleepTimeout = SleepTimeout.NeverSleep;

    if (testActif)
    {
      boutonsTest.SetActive(true);
    };
  }

  // Update is called once per frame
  void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      DialogCartes.Instance.Close();
    }
  }

  public void showCardsList()
  {
    DialogCartes.Instance.Show();
  }


  /// <summary>
  /// Builds the whole end screen, then starts the reward animations. It reads the rank, experience
  /// and coins from before the match, so the bars start from the old values.
  /// </summary>
  public void showEndGame()
  {
    // On arrete les coroutines de vérif (le Cancelinvoke n'arrete pas  un coroutine apparement)
    gameManager.CancelInvoke("checkP2IsAlive");
    // Stops the repeating status checks so they don't keep running behind the end screen.
    gameManager.CancelInvoke("sendStatusInfo");

    musicAudioSource.Stop();

    endGame.SetActive(true);
    endGameTopElmnt.SetActive(true);
    // Marks the match as finished normally by clearing the quit-before-end flag.
    PlayerPrefs.SetInt(haveQuitBeforeEndGame, 0);

    int currentRankCoefAtBeginning = PersistentManagerScript.Instance.animRankCoef;
    // The bar maximum is capped at expMaxDisplay, so above that cap the bar stays full.
    expBar.maxValue = Mathf.Min(scoreManager.Instance.getMaxRank(currentRankCoefAtBeginning), scoreManager.Instance.expMaxDisplay);
    expBar.minValue = scoreManager.Instance.getMinRank(currentRankCoefAtBeginning);
    rankLevel.GetComponent<Image>().sprite = rankLevels[currentRankCoefAtBeginning];
    int currentExprAtBeginning = PersistentManagerScript.Instance.animExpr;

    expBar.value = currentExprAtBeginning;
    // Past expMaxDisplay only the raw experience is shown, with no "/limit" suffix.
    expBarTxt.text = currentExprAtBeginning.ToString() + (currentExprAtBeginning > scoreManager.Instance.expMaxDisplay ? string.Empty : "/" + scoreManager.Instance.getMaxRank(currentRankCoefAtBeginning).ToString());
    tunBarTxt.text = PersistentManagerScript.Instance.animCoin.ToString();
    mpBarTxt.text = scoreManager.Instance.Mpoints.ToString();



    keyIntField.text = clefs.ToString();

    // A missing "lastWinner" key counts as a loss.
    if (PlayerPrefs.GetString("lastWinner", "oppoPlayer") == "oppoPlayer")
    {
      endGameTitle.text = Lean.Localization.LeanLocalization.GetTranslationText("playerLoses");
      bandeauWin.SetActive(false);
      bandeauLose.SetActive(true);
      soundManager.Instance.playFXSound(soundManager.Instance.youLost);
    }
    else
    {
      endGameTitle.text = Lean.Localization.LeanLocalization.GetTranslationText("playerWins");
      bandeauLose.SetActive(false);
      bandeauWin.SetActive(true);
      soundManager.Instance.playFXSound(soundManager.Instance.youWin);
    }

    // Only solo games show the AI level. An IA_Level outside 0 to 2 leaves the text unchanged.
    if (!multiPlayerGame)
    {
      switch (PersistentManagerScript.Instance.IA_Level)
      {
        case 0:
          aiLevelText.text = Lean.Localization.LeanLocalization.GetTranslationText("AI_Easy");
          break;

        case 1:
          aiLevelText.text = Lean.Localization.LeanLocalization.GetTranslationText("AI_Normal");
          break;

        case 2:
          aiLevelText.text = Lean.Localization.LeanLocalization.GetTranslationText("AI_Hard");
          break;
      }
    }



    unitDestroyedInt.text = nbrDestroyedUnit.ToString();
    Plateaux(Conteneur1);
    Plateaux(Conteneur2);

    StartCoroutine(getScores());



  }



  /// <summary>
  /// Runs three stages one second apart: the per-source rewards, then the totals, then the coin and
  /// experience bars.
  /// </summary>
  private IEnumerator getScores()
  {
    yield return new WaitForSeconds(1);

    // Rewarding counts upward from numbase, so a negative amount is passed as positive with a "-"
    // sign.
    if (xprc < 0)
    {
      StartCoroutine(Rewarding(xprc * -1, aiExpInt, 1, "-"));
    }
    else
    {
      StartCoroutine(Rewarding(xprc, aiExpInt, 1, "+"));
    }
    StartCoroutine(Rewarding(ud_xprc, udExpInt, 1, "+"));
    // Amounts of 5 or less count in steps of 1; with a step of 5 they would show only at the end.
    if (tune <= 5)
    {
      StartCoroutine(Rewarding(tune, aiMoneyInt, 1, "+"));
    }
    else
    {
      StartCoroutine(Rewarding(tune, aiMoneyInt, 5, "+"));
    }
    StartCoroutine(Rewarding(ud_tune, udMoneyInt, 5, "+"));

    yield return new WaitForSeconds(1);


    int totalXP = xprc + ud_xprc;
    int totalCoins = tune + ud_tune;
    if (totalXP < 0)
    {
      StartCoroutine(Rewarding(totalXP * -1, TotExpInt, 1, "-"));
    }
    else
    {
      StartCoroutine(Rewarding(totalXP, TotExpInt, 1, "+"));
    }

    // For totals of 5 or less this runs alongside the step-5 call below, which writes only the
    // final value for them.
    if (totalCoins <= 5)
    {
      StartCoroutine(Rewarding(totalCoins, TotMoneyInt, 1, "+"));
    }

    StartCoroutine(Rewarding(totalCoins, TotMoneyInt, 5, "+"));
    yield return new WaitForSeconds(1);
    StartCoroutine(coinsAnim(totalCoins, PersistentManagerScript.Instance.animCoin, true));
    StartCoroutine(txtColorAdd(tunBarTxt));
    // The direction follows totalXP, and the bar counts down by its size.
    if (totalXP < 0)
    {
      StartCoroutine(ExperAnim(totalXP * -1, PersistentManagerScript.Instance.animExpr, false));
      StartCoroutine(txtColorRem(expBarTxt));
    }
    else
    {
      StartCoroutine(ExperAnim(totalXP, PersistentManagerScript.Instance.animExpr, true));
      StartCoroutine(txtColorAdd(expBarTxt));
    }
  }
  /// <summary>
  /// Counts textObject from numbase up to amount in steps of numbase, then shows amount itself
  /// when the steps miss it: for amount 12 the text shows +5, +10 and then +12.
  /// The per-tick delay shrinks as amount grows. An amount of 0 divides by zero but the loop
  /// doesn't run.
  /// </summary>
  private IEnumerator Rewarding(int amount, Text textObject, int numbase, string sign)
  {
    float newDelay = 0.05f / amount;
    for (int currentPoints = numbase; currentPoints <= amount; currentPoints = currentPoints + numbase)
    {
      textObject.text = sign + currentPoints;
      yield return new WaitForSeconds(newDelay);

    }
    if (amount % numbase != 0)
    {
      textObject.text = sign + amount;
    }
  }

  /// <summary>
  /// Counts the coin text toward the new total. Each tick skips ahead by 500, 50 or 5 while that
  /// still stays short of the target, so large amounts finish in few frames. For example, adding
  /// 60: i goes 1→56, then 57→58→59→60.
  /// </summary>
  private IEnumerator coinsAnim(int amount, int currentCoins, bool ajout)
  {


    if (ajout)
    {
      for (int i = 1; i <= amount; i++)
      {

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
      }
    }
    else
    {
      for (int i = currentCoins; i >= currentCoins - amount; i--)
      {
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
        tunBarTxt.text = (i).ToString();
        yield return new WaitForSeconds(animDelay);
      }
    }
  }

  /// <summary>
  /// Animates the experience bar, then applies the rank that scoreManager now reports. This assumes
  /// scoreManager already holds the post-match experience; the old rank is the one kept before it.
  /// </summary>
  private IEnumerator ExperAnim(int amount, int currentExper, bool ajout)
  {
    int actualRank = scoreManager.Instance.getMaxRank(PersistentManagerScript.Instance.animRankCoef);
    int oldRankCoef = PersistentManagerScript.Instance.animRankCoef;
    // The suffix is decided once from the final value, so it doesn't change mid-animation.
    string actualRankLimit = currentExper + amount > scoreManager.Instance.expMaxDisplay ? string.Empty : "/" + actualRank.ToString();

    if (ajout)
    {
      for (int i = 1; i <= amount; i++)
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
      }
    }
    else
    {
      actualRankLimit = currentExper - amount > scoreManager.Instance.expMaxDisplay ? string.Empty : "/" + Mathf.Min(actualRank, scoreManager.Instance.expMaxDisplay).ToString();

      for (int i = currentExper; i >= currentExper - amount; i--)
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
      }
    }

    // The rank is compared by its upper bound. A higher bound means promotion and a lower one
    // means demotion.
    int newRankCoef = scoreManager.Instance.getRankCoef();
    int newRank = scoreManager.Instance.getMaxRank(newRankCoef);
    string rankLimit = scoreManager.Instance.Exper > scoreManager.Instance.expMaxDisplay ? string.Empty : "/" + newRank.ToString();

    expBar.maxValue = Mathf.Min(newRank, scoreManager.Instance.expMaxDisplay);
    expBar.minValue = scoreManager.Instance.getMinRank(newRankCoef);
    rankLevel.GetComponent<Image>().sprite = rankLevels[newRankCoef];
    expBarTxt.text = scoreManager.Instance.Exper.ToString() + rankLimit;

    if (newRank > actualRank)
    {
      print("rank upgrade");
      RankChange.Instance.upRank(oldRankCoef, newRankCoef);
    }
    else if (newRank < actualRank)
    {
      print("rank downgrade");
      RankChange.Instance.downRank(oldRankCoef, newRankCoef);
    }

  }

  /// <summary>
  /// Blinks the text green and white nine times over about 0.9 s, ending white.
  /// </summary>
  private IEnumerator txtColorAdd(Text barTxt)
  {
    for (int i = 1; i <= 9; i++)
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
    }
  }
  /// <summary>
  /// Same blink pattern in red.
  /// </summary>
  private IEnumerator txtColorRem(Text barTxt)
  {
    for (int i = 1; i <= 9; i++)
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
    }
  }
  /**
  * Fonction pour creation des plateaux
  *
  */
  private void Plateaux(GameObject Conteneur)
  {
    string colChar = "C";
    string rowChar = "R";
    if (Conteneur.name == "recap2")
    {
      colChar = "Q";
      rowChar = "K";

    }
    float originePoint = -120;
    for (int row = 0; row < nbrCases; row++)
    {
      for (int col = 0; col < nbrCases; col++)
      {
        GameObject newTile = BoardTile;
        // Cell id format: for example, row 3, column 5 gives "R3C5" for player 1 and "K3Q5" for
        // player 2.
        string cellId = rowChar + (row + 1).ToString() + colChar + (col + 1).ToString();
        if (Conteneur.name == "recap2")
        {

          if (gameManager.cellsListJ2.ContainsKey(cellId))
          {
            abCase currentCellFound = gameManager.cellsListJ2[cellId];
            if (currentCellFound.Occupied) { newTile = BoardOccupied; }

            if (currentCellFound.Attacked) { newTile = BoardAttacked; }
            // The checks run in order so that a cell that is both attacked and occupied ends as a
            // hit.
            if (currentCellFound.Attacked && currentCellFound.Occupied) { newTile = BoardHit; }
          }
        }
        else // joueur 1
        {
          if (gameManager.cellsListJ1.ContainsKey(cellId))
          {
            abCase currentCellFound = gameManager.cellsListJ1[cellId];
            if (currentCellFound.Occupied) { newTile = BoardOccupied; }

            if (currentCellFound.Attacked) { newTile = BoardAttacked; }
            if (currentCellFound.Attacked && currentCellFound.Occupied) { newTile = BoardHit; }
          }
        }

        // Row drives x and column drives y. With the default of 9 cells the grid spans -120 to
        // 120.
        GameObject recapTile = Instantiate(newTile, new Vector3(originePoint + row * 30, originePoint + col * 30, -5), newTile.transform.rotation);
        recapTile.transform.SetParent(Conteneur.transform, false);

      }
    }
  }

  public void showConsole()
  {

  }

  [Header("test Objects")]
  public GameObject boutonsTest;
  public bool testActif;

  [Header("champ texte titre")]
  public Text endGameTitle;

  [Header("champs texte niveau")]
  public Text aiLevelTitle;   //      txtDestroyedCells : Niveau de l'IA (Affiche si jeu contre IA)
  public Text aiLevelText;    //      txtDestroyedScore : Niveau de l'IA (Affiche si jeu contre IA)

  [Header("champs unités détruites")]
  public Text unitDestroyedTitle;
  public Text unitDestroyedInt;

  [Header("champs concernant les clefs")]
  public Text keyIntField;
  public GameObject keysIcon;

  [Header("champs texte des gains/pertes")]
  public Text aiExpInt;     //retourne l'exp de l'ia last game
  public Text aiMoneyInt;   //retourne la money de l'ia last game
  public Text udExpInt;     //retourne l'exp de la last game
  public Text udMoneyInt;   //retourne la money de la last game
  public Text TotExpInt;    // retourne le total de l'exp
  public Text TotMoneyInt;  //retourne le total de la money


  [Header("Objets")]
  public GameObject endGame;
  public GameObject endGameTopElmnt;
  public GameObject BoardTile;
  public GameObject BoardOccupied;
  public GameObject BoardHit;
  public GameObject BoardAttacked;
  public GameObject Conteneur1;
  public GameObject Conteneur2;
  public GameObject bandeauWin;
  public GameObject bandeauLose;
  public int nbrCases = 9;
  private float animDelay = 0.05f;

  [Header("Scores Anim")]
  public Slider expBar;
  public Text expBarTxt;
  public Text tunBarTxt;
  public Text mpBarTxt;
  public GameObject rankLevel;
  public Sprite[] rankLevels;

  [Header("données reçues")]
  public int clefs;
  public int xprc;                  //retourne l'exp de la last game reçue
  public int tune;                  //retourne l'argent de la last game reçue
  public int ud_xprc;               //retourne l'Exp de la derniere partie gagné contre l'IA
  public int ud_tune;               //retourne la monnaie de la derniere partie gagné
  public int nbrDestroyedUnit;

}
