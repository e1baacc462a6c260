/*
 * Runs an online two-player match on top of GamePlateauManager and relays game events through
 * matchController.playerIsOnLocal command calls. Each instance makes a random matchId, and
 * incoming player info or placement that carries the same id is ignored, so only the opponent's
 * data is applied. drawPlateauWhenReady decides the first player and draws both boards. demarrer
 * sends the local placement, and checkIsIAPositioned waits for both placements before play starts.
 * An attack travels as a tile name, a card id and three random numbers from the attacker, and tile
 * names are mapped between K/Q and R/C boards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Lean.Localization;
using Random = UnityEngine.Random;

public class netplateau : GamePlateauManager {
  
    public static netplateau Instance { get; private set; }

    [Header("Network info")]
    public MatchController matchController;
    /// <summary>
    /// This is a random id for each instance. When this player's own messages come back carrying
    /// it, SetOpponent and OpponentPlacementUnits skip them.
    /// </summary>
    public string matchId;
    [SerializeField] GameObject boutonRevanche;
    int OpponentNbrDestroyedUnit;
    public bool thisPLayerInitQuit;

    public GameObject NetworkManagerGameObject;

    [Header("multiplayer units info")]
    public bool localUnitsOK;
    public bool remoteUnitsOK;

    /// <summary>
    /// These hold the random values rolled by the last AttackCase, which internAttackCase reuses;
    /// they stay -1 until the first attack.
    /// </summary>
    protected int CardAttackRndm1 = -1;
    protected int CardAttackRndm2 = -1;
    protected int CardAttackRndm3 = -1;
    /// <summary>
    /// AttackReceivedCard and AttackRndm1-3 keep the last attack that netAttackCase deferred; they
    /// stay -1 until one arrives.
    /// </summary>
    protected int AttackReceivedCard = -1;
    protected int AttackRndm1 = -1;
    protected int AttackRndm2 = -1;
    protected int AttackRndm3 = -1;


  private void Awake () {
    onlineGaming = true;
    localMulti = true;

    //if there is no instance of this class already
    if (Instance == null) {
      //then this one is the one
      Instance = this;
    } else {
      //otherwise destroy the class and clear any references to it even from child classes
      DestroyImmediate(Instance.gameObject);
      // The newest instance wins: an older one has its whole GameObject destroyed at once before
      // being replaced.
      Instance = this;
    }

    _mainCamera = Camera.main;

    playedCardId = -1;
    cardAutoPlayin = false;

    // init match info
    Guid g = Guid.NewGuid();
    // A Guid gives 16 bytes, so Base64 yields 24 characters ending in "=="; removing '=' and any
    // '+' leaves at most 22 characters.
    matchId = Convert.ToBase64String(g.ToByteArray());
    matchId = matchId.Replace("=", string.Empty); 
    matchId = matchId.Replace("+", string.Empty);

  }

  // Use this for initialization
  void Start () {  

    stopHomeMusic();

    //init gameState
    gameState = gameStateEnum.Position;
    oppoPlayerType = oppoPlayerTypeEnum.human;
    //initialize nb shots
    nombreDeCoups = 1;
    nombreDeCoupsJoues = 0;
    nbrDestroyedUnit = 0;

    //true information
    gameStateText.text = LeanLocalization.GetTranslationText ("placeUnits");
    
    // Each saved placement string defaults to empty when nothing was stored.
    dicoUnits = PlayerPrefs.GetString("dicoUnits", string.Empty);
    dicoCells = PlayerPrefs.GetString("dicoCells", string.Empty);
    dicoOrientation = PlayerPrefs.GetString("dicoOrientation", string.Empty);

    //init avatar user 
    Image playerImg = player1Img.GetComponent<Image>();
    // The stored "rkcoef" rank indexes rankList, and with cards enabled it also sets
    // currentCardsLeft.
    playerImg.sprite = rankList [PlayerPrefs.GetInt ("rkcoef", 0)];

    PersistentManagerScript.Instance.isRevenge = false;

    // card manager
    if (PersistentManagerScript.Instance.playWithCards) {
      playWithCards = true;
      currentCardsLeft = PlayerPrefs.GetInt ("rkcoef", 0);
      getCardsLeft ();
    }

    boutonStart.SetActive (false);
    boutonSave.SetActive (false);
    boutonRecup.SetActive (false);

  }

  public void drawPlateauWhenReady () {
    // WhoBegins must come first so that the host has chosen playerTurn. The final call sends this
    // player's matchId, nickname and rank for the opponent's SetOpponent.
    WhoBegins ();
    Plateaux (Conteneur1);
    Plateaux (Conteneur2);
    matchController.playerIsOnLocal.CallCmdSendPlayerInfo(matchId, PlayerPrefs.GetString("aBUserNkName"), PlayerPrefs.GetInt("rkcoef"));

  }

    public void SetOpponent(string sentMatchId, string nickname, int rank ) {

    // Echoes of this player's own info carry its matchId and are skipped.
    if (sentMatchId != matchId) {

      oppNickName = nickname;

      Image oppoPlayerImg = player2Img.GetComponent<Image>();
      oppoPlayerImg.sprite = rankList [rank];
    }
  }

  /// <summary>
  /// Only the host rolls. Random.value &lt; 0.5 gives playerOne half of the time, and the enum name
  /// is sent so that the client can mirror it in WhoBeginsRec.
  /// </summary>
  void WhoBegins () {
    //only the one who launched the "battle search" knows who is the host
    if (isHostLocalPlayer) {
      // define random turn player
      bool playTurnBool = Random.value < 0.5;
      if (playTurnBool) {
        playerTurn = playerTurnEnum.playerOne;
      } else {
        playerTurn = playerTurnEnum.playerTwo;
      }
      matchController.playerIsOnLocal.CallCmdWhoBegins (playerTurn.ToString ());
    }
  }

  // client receive info 
  public void WhoBeginsRec (string playTrn) {
    // playerOne always means the local player on each side, so the client inverts what the host
    // sent. "playerOne" from the host becomes playerTwo here, which makes the host move first on
    // both screens.
    if (isHostLocalPlayer) {
    } else {
      if (playTrn == "playerOne") {
        playerTurn = playerTurnEnum.playerTwo;
      } else {
        playerTurn = playerTurnEnum.playerOne;
      }
    }
  }

  /// <summary>
  /// While the game is Playing, this redraws the turn banner each frame; playerOne is the local
  /// player and playerTwo the opponent.
  /// </summary>
  void Update() {

    // if game starts
    if (gameState == gameStateEnum.Playing) {
      // display turn and set nb shots by player
      if (playerTurn == playerTurnEnum.playerOne) {

        gameStateText.text = PlayerPrefs.GetString("aBUserNkName");
        gameStateBg.color = new Color32(0, 118, 255, 255);
        player2Img.SetActive(false);
        player1Img.SetActive(true);
        radarJ1.SetActive(false);
        radar.SetActive(true);
        // With nombreDeCoups at 1, the shot that raises nombreDeCoupsJoues to 1 starts changeTurn.
        // The counter is reset at once, so the coroutine is started only once for that shot.
        if (nombreDeCoupsJoues >= nombreDeCoups) {
          StartCoroutine(changeTurn());
          nombreDeCoupsJoues = 0;
        }
      }
      if (playerTurn == playerTurnEnum.playerTwo) {

        gameStateText.text = oppNickName;
        gameStateBg.color = new Color32(255, 40, 40, 255);
        player1Img.SetActive(false);
        player2Img.SetActive(true);
        radar.SetActive(false);
        radarJ1.SetActive(true);
        if (nombreDeCoupsJoues < nombreDeCoups) {
          // On the opponent's turn, IaPlayerNet.Instance.playTurn is called every frame until the
          // shot count is reached.
          IaPlayerNet.Instance.playTurn();
        } else {
          StartCoroutine(changeTurn());
          nombreDeCoupsJoues = 0;
        }
      }
    }
  }

  /// <summary>
  /// Counts the destroyed units on both sides. When either side's count reaches the size of its
  /// list, the game is over and the matching result is recorded; otherwise the state goes back to
  /// Playing. An empty list counts as fully destroyed, since 0 &gt;= 0.
  /// </summary>
  public override void checkUnitState () {
    int rUnitIsDestroyed = 0;

    foreach (GameObject myMob in gameUnitsList) {
      abUnits mobProperties = myMob.GetComponent<abUnits>();
      if (mobProperties.IsDestroyed) {
        rUnitIsDestroyed++;
      }
    }

    int oppUnitIsDestroyed = 0;

    foreach (GameObject myMob in AiGameUnitsList) {
      abUnits mobProperties = myMob.GetComponent<abUnits>();
      if (mobProperties.IsDestroyed) {
        oppUnitIsDestroyed++;
      }
    }
      
    if (rUnitIsDestroyed >= gameUnitsList.Count || oppUnitIsDestroyed >= AiGameUnitsList.Count) {
      pelrefenAds.hideBanner ();
      gameState = gameStateEnum.GameOver;

      if (rUnitIsDestroyed >= gameUnitsList.Count) {
        PlayerPrefs.SetString ("lastWinner", "oppoPlayer");
        DialogWinLose.Instance.winLoseText.text = LeanLocalization.GetTranslationText ("playerLoses");
        StartCoroutine(showDialog());
        scoreManager.Instance.winLose (false, nbrDestroyedUnit, "HUM", localMulti);
      }
      if (oppUnitIsDestroyed >= AiGameUnitsList.Count) {
        PlayerPrefs.SetString ("lastWinner", "Player1");
        DialogWinLose.Instance.winLoseText.text = LeanLocalization.GetTranslationText ("playerWins");
        StartCoroutine(showDialog());
          
        scoreManager.Instance.winLose (true, nbrDestroyedUnit, "HUM", localMulti);
      }
    } else {
      // This also ends the Waiting state that oNetAttackCase sets while it resolves a shot.
      gameState = gameStateEnum.Playing;
    }        
  }

  IEnumerator showDialog() {
    boutonRetour.SetActive (false);
    yield return new WaitForSeconds (2.5f);
    DialogWinLose.Instance.Show ();    
  }

  public override void oppHasLeft () {
    pelrefenAds.hideBanner ();
    PersistentManagerScript.Instance.isRevenge = false;
    boutonRevanche.SetActive (false);
    boutonStart.SetActive (false);
    boutonSave.SetActive (false);
    boutonRecup.SetActive (false);
    DialogHasLeft.Instance.Show ();
  }

  public override void actionToCall () {
    // Only a departure before GameOver is treated as a win by disconnection.
    if (gameState != gameStateEnum.GameOver) {
      StartCoroutine (WinByDisconnect ());
    } else {
      // other play has leave after game ended
    }
  }

  IEnumerator WinByDisconnect () {
    yield return new WaitForSeconds (0.2f);

    // A win by disconnection raises the "vctr" win counter directly.
    PlayerPrefs.SetInt ("vctr", PlayerPrefs.GetInt ("vctr", 0) + 1);
    PlayerPrefs.SetString ("lastWinner", "Player1");

    // utiliser la librairy
    DialogWinLose.Instance.winLoseText.text = LeanLocalization.GetTranslationText ("playerWins");
    DialogWinLose.Instance.Show ();
    scoreManager.Instance.winLose (true, nbrDestroyedUnit, "HUM", localMulti);
  }

  public void retrouMenu() {

    // The quit flag is set before the network manager object is destroyed and shut down. The main
    // menu loads 1.1 s later through LeaveAndDisconnect.
    thisPLayerInitQuit = true;
    DialogRetour.Instance.Show ();
    PersistentManagerScript.Instance.isRevenge = false;

    Destroy (NetworkManagerGameObject);
    NetworkManager.Shutdown ();

    StartCoroutine (LeaveAndDisconnect());
  }

  IEnumerator LeaveAndDisconnect () {
    yield return new WaitForSeconds(1.1f);
    SceneManager.LoadScene ("MainMenu");
  }

  public void demarrer() {
    // If checkUnitPosition returns true, the placement is refused and the position dialog is
    // shown. Otherwise setTilesWithRealUnitInfo must also succeed before the placement is sent and
    // the wait for the opponent begins.
    if (checkUnitPosition ()) {
      if (!DialogPostion.Instance.isVisible) {
        DialogPostion.Instance.Show ();
      }
    } else {
      if (setTilesWithRealUnitInfo ()) {
        sendUnitsPlacement ();

        AIPlacementUnits ();
        boutonStart.SetActive (false);
        boutonSave.SetActive (false);
        boutonRecup.SetActive (false);
        pelrefenAds.showBanner ();
      } else {
        if (!DialogPostion.Instance.isVisible) {
          DialogPostion.Instance.Show ();
        }

      }
    }
  }

  // all units are sent in one string
  public void sendUnitsPlacement () {

    // The same check is repeated here, so a direct call also refuses to send a placement that
    // fails it.
    if (checkUnitPosition ()) {
      if (!DialogPostion.Instance.isVisible) {
        DialogPostion.Instance.Show ();
      }
      return;
    }

    string units = string.Empty;
    string cells = string.Empty;
    string orient = string.Empty;

    foreach (KeyValuePair<string, string> info in Instance.UnitsInCell) {
      // All three strings are built in the same dictionary order, so entry i of each refers to the
      // same unit, and "_1d" becomes "_2d" in unit names. For example, units "a_1d" and "b_1d" in
      // cells "x" and "y" give "a_2d|b_2d", "x|y" and an orientation such as "0|1".
      units += info.Value.Replace ("_1d", "_2d") + "|";
      cells += info.Key + "|";
      orient += (Instance.UnitsOrientation [info.Value] == false ? "0" : "1") + "|";
    }

    // Remove last |
    units = units.Remove (units.Length - 1);
    // With no units placed the strings are empty and Remove receives -1, which throws, so at least
    // one entry is required.
    cells = cells.Remove (cells.Length - 1);
    orient = orient.Remove (orient.Length - 1);

    matchController.playerIsOnLocal.CallCmdSendUnitPlacement (matchId, units, cells, orient);

    // This flag is set only after sending, and it is one of the two flags that checkIsIAPositioned
    // waits for.
    localUnitsOK = true;
  }

  public void OpponentPlacementUnits(string sentMatchId, string units, string cells, string orient) {

    if (sentMatchId != matchId) {

      // extraction data recue
      string[] gameUnits = units.Split (new char[] {
        '|'
      });
      
      string[] gameCells = cells.Split (new char[] {
        '|'
      });
      string[] gameOrient = orient.Split (new char[] {
        '|'
      });

      // Units or cells not found by name are skipped without error, and remoteUnitsOK is still set
      // afterwards.
      for (int i = 0; i < gameUnits.Length; i++) {
        GameObject myUnit = GameObject.Find (gameUnits [i]);
        if (myUnit != null) {
          abUnits unitInfo = myUnit.GetComponent<abUnits> ();
          unitInfo.dropped = true;
          // The sender's cell name is mapped onto the local copy of its board by replacing every R
          // with K and every C with Q, so "R3C5" becomes "K3Q5"; netAttackCase does the reverse.
          unitInfo.unitCasePostion = gameCells[i].Replace("R", "K").Replace("C", "Q");
          GameObject myUnitCase = GameObject.Find (unitInfo.unitCasePostion);
          if (myUnitCase != null) {
            unitInfo.positioned = true;
            unitInfo.isStartPosition = false;
            Vector2 myCasepos = myUnitCase.transform.position;
            // The unit is placed 0.15 units above the centre of its cell.
            Vector2 nUnitCasepos = new Vector2(myCasepos.x, myCasepos.y + 0.15f);
            myUnit.transform.position = nUnitCasepos;
            // "0" means not left-oriented and any other value means left-oriented. For a
            // left-oriented unit, the shadow's z is set to -0.1 instead of 0.1.
            unitInfo.isLeftOriented = (gameOrient [i] == "0") ? false : true;

            Vector3 sPos = unitInfo.shadowHL.transform.localPosition;
            unitInfo.shadowHL.transform.localPosition = new Vector3 (sPos.x, sPos.y, (unitInfo.isLeftOriented ? -0.1f : 0.1f));

            unitInfo.posIsOK();
          }
        }
      }

      remoteUnitsOK = true;
    }
  }

  public void AIPlacementUnits() {
    DialogIAplacing.Instance.Show();
    StartCoroutine(checkIsIAPositioned());
  }

  /// <summary>
  /// Polls every 0.5 s until both the local and the remote placement flags are true. It then starts
  /// play and shows the card button of whichever player moves first.
  /// </summary>
  IEnumerator checkIsIAPositioned() {
    while (remoteUnitsOK == false || localUnitsOK == false) {
      yield return new WaitForSeconds(0.5f);
    }
    deactivateAIUnits();
    DialogIAplacing.Instance.Close ();

    moveCam();
    gameState = gameStateEnum.Playing;
    if (playWithCards && playerTurn == playerTurnEnum.playerOne) {
      btCarteJ1.SetActive (true);
    }
    if (playWithCards && playerTurn == playerTurnEnum.playerTwo) {
      btCarteJ2.SetActive (true);
    }

  }


  // ************** network management ***** 

  // let only local player start attack case
  public override void AttackCase (GameObject tile) {
    // have to declare variable before
    int[] rndmList = preBakedRandom();
    int oppRandm1 = rndmList [0];
    int oppRandm2 = rndmList [1];
    int oppRandm3 = rndmList [2];

    // for hacker
    CardAttackRndm1 = rndmList [0];
    // These are kept so that internAttackCase can replay the same three numbers locally, with no
    // network round trip.
    CardAttackRndm2 = rndmList [1];
    CardAttackRndm3 = rndmList [2];

    // Nothing is sent while treatingAttack is set, but the values above are overwritten anyway.
    if (!treatingAttack) {
      matchController.playerIsOnLocal.CallCmdSendAttackCell (tile.name, playedCardId, oppRandm1, oppRandm2, oppRandm3);
    } else {
      // managed variables will be overrided if rpc attack is received during treatingAction
    }
  }

  /// <summary>
  /// Resolves an attack locally with the values that AttackCase last stored, with no network call.
  /// </summary>
  public override void internAttackCase (GameObject tile) {
    int oppRandm1 = CardAttackRndm1;
    int oppRandm2 = CardAttackRndm2;
    int oppRandm3 = CardAttackRndm3;

    // if !treatingAttack then don't wait any call back for managed variables
    oNetAttackCase (tile.name, playedCardId, oppRandm1, oppRandm2, oppRandm3);
  }

  /// <summary>
  /// When the opponent is attacking (playerTwo), its K/Q tile name is mapped back to this board's
  /// R/C name, so "K3Q5" becomes "R3C5".
  /// </summary>
  public void netAttackCase (string tileName, int oPlayedCardId, int rndm1, int rndm2, int rndm3) {
    string tileNP;

    // change player name depending of the player attacking
    if (playerTurn == playerTurnEnum.playerTwo) {
      tileNP = tileName.Replace ("K", "R").Replace ("Q", "C");
    } else {
      tileNP = tileName;
    }
      
    // An attack that arrives mid-resolution is stored and retried every 0.2 s until treatingAttack
    // clears. Each pending attack is retried with its own values.
    if (treatingAttack) {
      AttackReceivedTile = tileNP; // Save the last attack we tried to do
      AttackReceivedCard = oPlayedCardId;
      AttackRndm1 = rndm1;
      AttackRndm2 = rndm2;
      AttackRndm3 = rndm3;
      StartCoroutine (receivedAttackWait (tileNP, oPlayedCardId, rndm1, rndm2, rndm3));
    } else {
      oNetAttackCase (tileNP, oPlayedCardId, rndm1, rndm2, rndm3);
    }
  }

  IEnumerator receivedAttackWait(string tileName, int oPlayedCardId, int rndm1, int rndm2, int rndm3) {
    // Wait 200 ms for mobile devices because they are less fast than the computers
    yield return new WaitForSeconds(0.2f);
    // The retry re-enters netAttackCase and is deferred again for as long as treatingAttack stays
    // set.
    netAttackCase (tileName, oPlayedCardId, rndm1, rndm2, rndm3);
  }

  public void oNetAttackCase (string tileName, int oPlayedCardId, int rndm1, int rndm2, int rndm3) {

    // treatingAttack is raised first, so netAttackCase defers any attack that arrives during
    // resolution.
    treatingAttack = true;

    GameObject myTile = GameObject.Find (tileName);
    playedCardId = oPlayedCardId;
    int myPlayedCardId = oPlayedCardId;

    // Don't allow focus change in case of card played, AutoplayCard dugourd

    if (CaseAttaquee == string.Empty || cardAutoPlayin) {

      // Resolution goes ahead only when no tile is already being attacked or a card is
      // autoplaying.
      boutonsCarteCtrl(false);

      // actor: net AttackCase Function played by a player
      gameState = gameStateEnum.Waiting;

      isTile = myTile;
      CaseAttaquee = myTile.name;

      abCase oTileCase;

      int defCardId = -1;

      // P1oppoDefenseCard is checked on playerTwo's turn and P2oppoDefenseCard on playerOne's
      // turn. Only ids above 0 count, and each slot is reset to -1 so that a card is used once.
      if (P1oppoDefenseCard > 0 && playerTurn == playerTurnEnum.playerTwo) {
        btCarteJ1.SetActive (true);
        afficheCarteJ1 (P1oppoDefenseCard);
        defCardId = P1oppoDefenseCard;
        P1oppoDefenseCard = -1;
      }

      if (P2oppoDefenseCard > 0 && playerTurn == playerTurnEnum.playerOne) {
        btCarteJ2.SetActive (true);
        afficheCarteJ2 (P2oppoDefenseCard);
        cartesManager.disableInGameCard (myPlayedCardId);
        RemoveCard (P2oppoDefenseCard);
        defCardId = P2oppoDefenseCard;
        P2oppoDefenseCard = -1;
      }

      if (defCardId > 0) {
        oTileCase = myTile.GetComponent<abCase> ();
        // Defense applies only to a tile not yet attacked, and reponseDefense may swap both the
        // target tile and the card id. When it stops the attack, the shot counts as played, the
        // state is cleared, the tile is released and the method returns.
        if (!oTileCase.Attacked) {
          // play def card
          List<defResponseData> defResponse = reponseDefense (defCardId, myTile, myPlayedCardId, rndm3);
          myTile = defResponse [0].attackTile;
          playedCardId = defResponse [0].cardID;
          if (!defResponse [0].Continue) {
            // unit hitted
            lastShotIsDestroyed = false;
            lastShotIsHit = false;

            nombreDeCoupsJoues = nombreDeCoupsJoues + 1;
            checkUnitState ();
            defCardId = -1;
            treatingAttack = false;
            CaseAttaquee = string.Empty;
            ReleaseTile (myTile);
            return;
          } else {
            // missed
            defCardId = -1;
          }
        }
      }

      // ici on a pas de carte defensive. 

      if (playedCardId >= 0) {
        // atack card played 
        //AND reinit current player input in Update()

        if (isHostLocalPlayer && playerTurn == playerTurnEnum.playerOne) {
          // update my Card if                            local host Turn
          cartesManager.disableInGameCard (playedCardId);
          RemoveCard (playedCardId);
        } else if (!isHostLocalPlayer && playerTurn == playerTurnEnum.playerOne) {
          // update my card if                            Net turn
          cartesManager.disableInGameCard (playedCardId);
          RemoveCard (playedCardId);
        } else if (isHostLocalPlayer && playerTurn == playerTurnEnum.playerTwo) {
          // update enemy Card if                         local host Turn
          afficheCarteJ2 (playedCardId);

        } else if (!isHostLocalPlayer && playerTurn == playerTurnEnum.playerTwo) {
          // update enemy Card if                         Net turn
          afficheCarteJ2 (playedCardId);
        }

        // send baked random for card battle sequence (flogger no boucru)
        netPrebakedRand[0] = rndm1;
        netPrebakedRand[1] = rndm2;
        netPrebakedRand[2] = rndm3;

        //Play Card
        playedCardById (myTile, playedCardId);
        // The card path returns without calling checkUnitState, unlike a plain shot.
        return;
      } else {
        
        // if simple shoot 

        isTile = myTile;
        CaseAttaquee = myTile.name;

        oTileCase = isTile.GetComponent<abCase>();
        showTarget (isTile);
        // A tile that was already attacked is only released: no shot is counted and no shell is
        // fired.
        if (!oTileCase.Attacked) {
          oTileCase.Attacked = true;
          soundManager.Instance.playFXSound(soundManager.Instance.expfire);
          if (oTileCase.Occupied) {
            lastShotIsHit = true;
            CaseUnitHit = true;

            if (oTileCase.OccupiedBy != string.Empty) {
              lastShotIsDestroyed = false;
              GameObject myHittedUnit = GameObject.Find (oTileCase.OccupiedBy);
              abUnits unitInfo = myHittedUnit.GetComponent<abUnits> ();
              unitInfo.nombreDeCasesHit++;
              // A unit is destroyed when its hit count reaches the number of cells it occupies, so
              // a three-cell unit falls on its third hit.
              if (unitInfo.nombreDeCasesHit >= unitInfo.nombreDeCasesOcupees) {
                lastShotIsDestroyed = true;
                // Destroyed-unit counters are kept per side according to whose turn it is, so
                // playerTwo's hits raise OpponentNbrDestroyedUnit.
                if (playerTurn == playerTurnEnum.playerTwo) {
                  OpponentNbrDestroyedUnit++;
                } else {
                  nbrDestroyedUnit++;
                }
                unitInfo.IsDestroyed = true;
                StartCoroutine (showDestroyedUnit (myHittedUnit));
              }
            }
          } else {
            lastShotIsDestroyed = false;
            lastShotIsHit = false;
            // Only a miss raises nombreDeCoupsJoues, so a hit leaves the shooter's turn open for
            // another shot.
            nombreDeCoupsJoues = nombreDeCoupsJoues + 1;
          }

          GameObject oObus = Instantiate (obus);
          // The shell starts from depart_j1 when the camera has moved and from depart_j2
          // otherwise, at local position (0, 0, -7).
          if (camPositionMoved) {
            oObus.transform.parent = depart_j1.transform;
          } else {
            oObus.transform.parent = depart_j2.transform;
          }
          oObus.transform.localPosition = new Vector3 (0, 0, -7);

        } else {
          ReleaseTile (isTile);
        }
              
      }

      // Only plain shots reach this call, which either ends the game or puts the state back to
      // Playing.
      checkUnitState();
    }
  }
}
