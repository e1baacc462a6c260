/*
 * Runs an online two-player match on top of GamePlateauManager. Each side places its units
 * locally; the placement is turned into text, sent through onlineNetPlayer, and applied to the
 * mirrored board on the other client. Play starts only once both placements are in. Update shows
 * whose turn it is, hands the opponent's turn to IaPlayerNet, and switches turns once the shot
 * count is reached. Each attack sends its tile together with three random values, and the local
 * client applies the same values. A repeating status ping with a timeout detects an opponent who
 * has gone, and a PlayerPrefs flag decides whether leaving counts as quitting mid-match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Lean.Localization;
using UnityEngine.SceneManagement;

public class oNetplateau : GamePlateauManager
{
#region var
    /// <summary>
    /// Set in Awake. A later instance destroys the earlier instance's GameObject and takes its
    /// place, so the most recently awakened board is the one used.
    /// </summary>
    public static oNetplateau Instance { get; private set; }

    /// <summary>
    /// PlayerPrefs key holding 1 once demarrer has committed the placement, and 0 at Start and at
    /// game over. retrouMenu and actionToCall read it to tell quitting mid-match apart from a
    /// normal exit.
    /// </summary>
    private const string haveQuitBeforeEndGame = "abHQbEG";
    /// <summary>
    /// PlayerPrefs key that demarrer sets to 55 when the match starts; nothing in this class reads
    /// it.
    /// </summary>
    private const string haveQuitBeforeEndGameLeveL = "abHQbEGLvl";

    [Header("Texte quit before end amount")]
    public Text xpLoseAmount;

    [Header("Network info")]
    public oNetPlayer onlineNetPlayer;
    /// <summary>
    /// Random per-client id built in Awake. Incoming messages that carry this same id are this
    /// client's own echo, and SetOpponent and OpponentPlacementUnits ignore them.
    /// </summary>
    public string matchId;

    [SerializeField]
    private GameObject boutonRevanche;

    /// <summary>
    /// Incremented in oNetAttackCase when a unit is destroyed during playerTwo's turn, that is, a
    /// local unit lost to the opponent.
    /// </summary>
    private int OpponentNbrDestroyedUnit;
    [Header("CountDown info")]
    public GameObject countDownGo;
    public Image countDownImg;
    public Text countDownTxt;

    [Header("multiplayer units info")]
    public bool localUnitsOK;
    public bool remoteUnitsOK;

    /// <summary>
    /// Time since level load of the last alive reply. Starting at 20 means early checks pass even
    /// with no reply: at 36 s, 36 - 20 = 16 is under the 20 s limit, but at 47 s, 27 is not, so the
    /// opponent is treated as gone.
    /// </summary>
    float p2IsAlive = 20f;
    float p2IsAliveLimit = 20f;


    /// <summary>
    /// Random triple from the latest AttackCase. internAttackCase reuses it so that a follow-up
    /// local attack resolves with values that were already sent.
    /// </summary>
    protected int CardAttackRndm1 = -1;
    protected int CardAttackRndm2 = -1;
    protected int CardAttackRndm3 = -1;
    /// <summary>
    /// Snapshot of the last incoming attack that was deferred while another was being resolved. The
    /// retry itself takes its values from the coroutine arguments, not from these fields.
    /// </summary>
    protected int AttackReceivedCard = -1;
    protected int AttackRndm1 = -1;
    protected int AttackRndm2 = -1;
    protected int AttackRndm3 = -1;
    #endregion

    private void Awake()
    {
        onlineGaming = true;
        localMulti = false;

        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            DestroyImmediate(Instance.gameObject);
            Instance = this;
        }

        _mainCamera = Camera.main;
        playedCardId = -1; 
        cardAutoPlayin = false;

        // Base64 of the 16 GUID bytes is 24 characters ending in "==". Removing "=" and "+" leaves
        // at most 22 characters, which may still contain "/".
        Guid guid = Guid.NewGuid();
        matchId = Convert.ToBase64String(guid.ToByteArray());
        matchId = matchId.Replace("=", System.String.Empty);
        matchId = matchId.Replace("+", System.String.Empty);
    }

    private void Start()
    {

        stopHomeMusic();

        gameState = gameStateEnum.Position;
        oppoPlayerType = oppoPlayerTypeEnum.human;
        nombreDeCoups = 1;
        nombreDeCoupsJoues = 0;
        nbrDestroyedUnit = 0;

        gameStateText.text = LeanLocalization.GetTranslationText("placeUnits");

        // Saved placement strings, empty when nothing has been stored.
        dicoUnits = PlayerPrefs.GetString("dicoUnits", string.Empty);
        dicoCells = PlayerPrefs.GetString("dicoCells", string.Empty);
        dicoOrientation = PlayerPrefs.GetString("dicoOrientation", string.Empty);

        Image player1Icon = player1Img.GetComponent<Image>();
        // The rkcoef rank index picks the player's icon from rankList and is also used as the
        // starting card count below.
        player1Icon.sprite = rankList[PlayerPrefs.GetInt("rkcoef", 0)];

        PersistentManagerScript.Instance.isRevenge = false;

        // Only the master client draws who begins (see WhoBegins); the guest waits for
        // WhoBeginsRec.
        isHostLocalPlayer = extPhoton.Instance.isMasterClient();

        if(PersistentManagerScript.Instance.playWithCards)
        {
            playWithCards = true;
            currentCardsLeft = PlayerPrefs.GetInt("rkcoef", 0);
            getCardsLeft();
        }

        boutonStart.SetActive(false);
        boutonSave.SetActive(false);
        boutonRecup.SetActive(false);

        // Heartbeat: the first ping fires after 2 s and then every 11 s. Each ping schedules its
        // own check 1 s later.
        InvokeRepeating("sendStatusInfo", 2f, 11f);

        // Cleared so that leaving before the placement is committed is not counted as a mid-match
        // quit.
        PlayerPrefs.SetInt(haveQuitBeforeEndGame, 0);
    }


    /// <summary>
    /// The host chooses the starting player, both boards are drawn, and then this client's nickname
    /// and rank go out with matchId so the opponent's SetOpponent can display them.
    /// </summary>
    public void drawPlateauWhenReady()
    {
        //POSITION PLAYER TURN
        WhoBegins();

        Plateaux(Conteneur1);
        Plateaux(Conteneur2);

        onlineNetPlayer.CmdSendPlayerInfo(matchId, PlayerPrefs.GetString("aBUserNkName"), PlayerPrefs.GetInt("rkcoef", 0));
    }

    public void SetOpponent(string sentMatchId, string nickname, int rank)
    {
        if (sentMatchId != matchId)
        {
            oppNickName = nickname;
            Image player2Icon = player2Img.GetComponent<Image>();
            player2Icon.sprite = rankList[rank];
        }
    }
    #region Position stuff

    /// <summary>
    /// Random.value &lt; 0.5 gives each side an even chance. The result is sent as the enum name,
    /// for example "playerOne".
    /// </summary>
    private void WhoBegins()
    {
        if (isHostLocalPlayer)
        {
            bool rndmTurn = (UnityEngine.Random.value < 0.5);
            if (rndmTurn) {
                playerTurn = playerTurnEnum.playerOne; 
            } else {
                playerTurn = playerTurnEnum.playerTwo;
            }

            onlineNetPlayer.CmdWhoBegins(playerTurn.ToString());

        }
    }

    /// <summary>
    /// Each client treats itself as playerOne, so the guest inverts the host's choice. If the host
    /// sends "playerOne", the guest stores playerTwo, meaning the host plays first.
    /// </summary>
    public void WhoBeginsRec(string playTrn)
    {
        if (isHostLocalPlayer)
        {
            //whobegins already set by host
        }
        else
        {
            if(playTrn == "playerOne")
            {
                playerTurn = playerTurnEnum.playerTwo;
            }
            else
            {
                playerTurn = playerTurnEnum.playerOne;
            }
        }
    }
    #endregion

    #region Plateaux
    /// <summary>
    /// Turn display and turn switching, run every frame during Playing. The shot counter is reset
    /// right after changeTurn starts, so one turn switch is started per reached count.
    /// </summary>
    void Update()
    {
        if (gameState == gameStateEnum.Playing)
        {
            if (playerTurn == playerTurnEnum.playerOne)
            {
                gameStateText.text = PlayerPrefs.GetString("aBUserNkName");
                gameStateBg.color = new Color32(0, 118, 255, 255);
                player2Img.SetActive(false);
                player1Img.SetActive(true);

                radarJ1.SetActive(false);
                radar.SetActive(true);
                // A miss increments nombreDeCoupsJoues in oNetAttackCase but a hit does not. With
                // nombreDeCoups at 1, the player keeps shooting after each hit and the turn passes
                // on the first miss.
                if (nombreDeCoupsJoues >= nombreDeCoups)
                {
                    StartCoroutine(changeTurn());
                    nombreDeCoupsJoues = 0;
                }
            }

            if (playerTurn == playerTurnEnum.playerTwo)
            {
                gameStateText.text = oppNickName;
                gameStateBg.color = new Color32(255, 40, 40, 255);
                player1Img.SetActive(false);
                player2Img.SetActive(true);

                radar.SetActive(false);
                radarJ1.SetActive(true);

                // On the opponent's turn its moves are driven through IaPlayerNet until its shot
                // count is reached.
                if (nombreDeCoupsJoues < nombreDeCoups)
                {
                    IaPlayerNet.Instance.playTurn();
                }
                else
                {
                    StartCoroutine(changeTurn());
                    nombreDeCoupsJoues = 0;
                }
            }
        }
    }

    /// <summary>
    /// Counts destroyed units on each side. An empty list counts as fully destroyed because 0 &gt;=
    /// 0. If both sides are wiped out together, both result branches run and the win branch runs
    /// last.
    /// </summary>
    public override void checkUnitState()
    {
        int deadUnits = 0;
        foreach (GameObject item in gameUnitsList)
        {

            abUnits data = item.GetComponent<abUnits>();

            if (data.IsDestroyed)
            {
                deadUnits++;
            }
        }

        int oppoDeadUnits = 0;
        foreach (GameObject item in AiGameUnitsList)
        {

            abUnits data = item.GetComponent<abUnits>();

            if (data.IsDestroyed)
            {
                oppoDeadUnits++;
            }
        }

        if (deadUnits >= gameUnitsList.Count || oppoDeadUnits >= AiGameUnitsList.Count)
        {
            gameState = gameStateEnum.GameOver;
            if (deadUnits >= gameUnitsList.Count)
            {
                //All player1 units are destroyed
                PlayerPrefs.SetString("lastWinner", "oppoPlayer");

				DialogWinLose.Instance.winLoseText.text = LeanLocalization.GetTranslationText("playerLoses");
                StartCoroutine(showDialog());

                scoreManager.Instance.winLose(false, nbrDestroyedUnit, "HUM", localMulti);
            }

            if (oppoDeadUnits >= AiGameUnitsList.Count)
            {
                //All oppoPlayer units are destroyed
                PlayerPrefs.SetString("lastWinner", "Player1");

				DialogWinLose.Instance.winLoseText.text = LeanLocalization.GetTranslationText("playerWins");
                StartCoroutine(showDialog());

                scoreManager.Instance.winLose(true, nbrDestroyedUnit, "HUM", localMulti);
            }

            // After the result is recorded, leaving no longer counts as quitting mid-match.
            PlayerPrefs.SetInt(haveQuitBeforeEndGame, 0);
        }
        else
        {
            // Also returns the state from the Waiting that oNetAttackCase sets while a shot is
            // resolved.
            gameState = gameStateEnum.Playing;
        }
    }

    /// <summary>
    /// Hides the back button at once and shows the result dialog 2.5 s later.
    /// </summary>
    IEnumerator showDialog()
    {
        boutonRetour.SetActive(false);
        yield return new WaitForSeconds(2.5f);
        DialogWinLose.Instance.Show();
    }

    /// <summary>
    /// Hides the revenge and setup buttons so nothing can be started against an absent opponent,
    /// then shows DialogHasLeft.
    /// </summary>
    public override void oppHasLeft()
    {
        PersistentManagerScript.Instance.isRevenge = false;
        boutonRevanche.SetActive(false);
        boutonStart.SetActive(false);
        boutonSave.SetActive(false);
        boutonRecup.SetActive(false);
        DialogHasLeft.Instance.Show();
    }

    public override void actionToCall()
    {
        // A quit flag of 1 during an unfinished match means the local player stayed and is awarded
        // the win; every other case leaves through exitGame.
        if (PlayerPrefs.GetInt(haveQuitBeforeEndGame) == 1)
        {
            if (gameState != gameStateEnum.GameOver)
            {
                StartCoroutine(WinByDisconnect());
            }
            else
            {
                //ALREADY CALLED
            }
        }
        else
        {
            if (gameState != gameStateEnum.GameOver)
            {
                exitGame();
            }
            else
            {
                exitGame();
            }
        }

    }

    /// <summary>
    /// Waits 0.2 s, increments the "vctr" counter, records Player1 as winner and reports the win
    /// with the current destroyed-unit count.
    /// </summary>
    IEnumerator WinByDisconnect()
    {
        yield return new WaitForSeconds(0.2f);
        PlayerPrefs.SetInt("vctr", PlayerPrefs.GetInt("vctr", 0) + 1);
        PlayerPrefs.SetString("lastWinner", "Player1");

		DialogWinLose.Instance.winLoseText.text = LeanLocalization.GetTranslationText("playerWins");
        DialogWinLose.Instance.Show();

        scoreManager.Instance.winLose(true, nbrDestroyedUnit , "HUM" , localMulti);
    }

    /// <summary>
    /// Pings the opponent and checks for a reply 1 s later. P2SayHeIsAlive updates p2IsAlive when
    /// the reply arrives.
    /// </summary>
    void sendStatusInfo()
    {
        onlineNetPlayer.CmdChkPlayerStatus();
        Invoke("checkP2IsAlive", 1f);
    }

    public void P2SayHeIsAlive()
    {
        p2IsAlive = Time.timeSinceLevelLoad;
    }

    /// <summary>
    /// If a reply arrived within the last 20 s, any open has-left dialog is closed. Otherwise the
    /// heartbeat stops, the waiting-for-placement dialog closes, and oppHasLeft runs once, because
    /// of the isVisible check.
    /// </summary>
    void checkP2IsAlive()
    {
        if(Time.timeSinceLevelLoad - p2IsAlive < p2IsAliveLimit)
        {
            if(DialogHasLeft.Instance.isVisible)
            {
                DialogHasLeft.Instance.justClose();
            }
        }
        else
        {
            cancelInvokeLeft();
            if(DialogIAplacing.Instance.isVisible)
            {
                DialogIAplacing.Instance.Close();
            }

            if(!DialogHasLeft.Instance.isVisible)
            {
                oppHasLeft();
            }
        }
    }

    /// <summary>
    /// Cancels both the repeating ping and any one-shot check still pending, so no late check can
    /// reopen the has-left dialog.
    /// </summary>
    public void cancelInvokeLeft()
    {
        
        CancelInvoke("checkP2IsAlive");
        CancelInvoke("sendStatusInfo");
    }

    /// <summary>
    /// With the flag at 0, the heartbeat is stopped and the game exits directly. With the flag at
    /// 1, a confirmation dialog appears showing the XP that loseAmount reports for quitting.
    /// </summary>
    public void retrouMenu()
    {
        
        if (PlayerPrefs.GetInt(haveQuitBeforeEndGame) == 0)
        {
            cancelInvokeLeft();
            actionToCall();
        }
        else
        {
            DialogQuitGame.Instance.Show();
            xpLoseAmount.text = scoreManager.Instance.loseAmount("HUM" , 0).ToString();
        }
    }

    /// <summary>
    /// Tells the opponent this client has left, then after 1.1 s leaves the Photon room and loads
    /// MainMenu.
    /// </summary>
    public void exitGame()
    {
        DialogRetour.Instance.Show();
        onlineNetPlayer.CmdHasLeftRoom();
        PersistentManagerScript.Instance.isRevenge = false;
        StartCoroutine(LeaveAndDisconnect());
    }

    IEnumerator LeaveAndDisconnect()
    {
        yield return new WaitForSeconds(1.1f);
        extPhoton.Instance.LeaveRoom();
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// A true result from checkUnitPosition, or a false one from setTilesWithRealUnitInfo, shows
    /// DialogPostion and stops here. Only a valid placement costs RemoveMPs(1), is sent, and starts
    /// the wait for the opponent.
    /// </summary>
    public void demarrer(){

        if(checkUnitPosition())
        {
            if(!DialogPostion.Instance.isVisible)
            {
                DialogPostion.Instance.Show();
            }
            return;
        }
        else
        {
            if(setTilesWithRealUnitInfo())
            {
                scoreManager.Instance.RemoveMPs(1);
                sendUnitsPlacement();
                AIPlacementUnits();
                boutonStart.SetActive(false);
                boutonSave.SetActive(false);
                boutonRecup.SetActive(false);

                // From here on, leaving before the end counts as a quit.
                PlayerPrefs.SetInt(haveQuitBeforeEndGame, 1);
                PlayerPrefs.SetInt(haveQuitBeforeEndGameLeveL, 55);
            }
            else
            {
                if(!DialogPostion.Instance.isVisible)
                {
                    DialogPostion.Instance.Show();
                }
                return;
            }

        }
            
    }
    #endregion

    #region Network functions
    /// <summary>
    /// Builds three parallel "|"-joined strings in the same dictionary order. Units placed in two
    /// cells give, for example, "a_2d|b_2d", "cellA|cellB" and "0|1". "_1d" is renamed to "_2d" so
    /// the names match the opponent's copies of the units.
    /// </summary>
    public void sendUnitsPlacement()
    {
        if(checkUnitPosition())
        {
            if(!DialogPostion.Instance.isVisible)
            {
                DialogPostion.Instance.Show();
            }
            return;
        }
        else
        {
            string units = string.Empty;
            string cells = string.Empty;
            string orient = string.Empty;

            foreach (KeyValuePair<string, string> pieces in Instance.UnitsInCell)
            {
                units = units + pieces.Value.Replace("_1d" , "_2d") + "|";
                cells = cells + pieces.Key + "|";
                // Orientation is written as "1" when UnitsOrientation is true for that unit and
                // "0" otherwise; the receiver reads "0" as not left-oriented.
                orient = orient + (!Instance.UnitsOrientation[pieces.Value] ? "0" : "1") + "|";

            }
            // Removes the trailing separator left by the loop.
            units = units.Remove(units.Length - 1);
            cells = cells.Remove(cells.Length - 1);
            orient = orient.Remove(orient.Length - 1);

            onlineNetPlayer.CmdSendUnitPlacement(matchId, units, cells, orient);  

            localUnitsOK = true;
        }

    }

    /// <summary>
    /// Applies the opponent's placement, ignoring this client's own echo. Index i ties the three
    /// split arrays together. A unit or cell name that is not found is skipped, and remoteUnitsOK
    /// is set anyway.
    /// </summary>
    public void OpponentPlacementUnits(string sentMatchId, string units, string cells, string orient)
    {
        if (sentMatchId != matchId)
        {
            string[] splitUnits = units.Split('|');
            string[] splitCells = cells.Split('|');
            string[] splitOrient = orient.Split('|');
            for (int i = 0; i < splitUnits.Length; i++)
            {
                GameObject curUnit = GameObject.Find(splitUnits[i]);
                if(curUnit != null)
                {
                    abUnits neededInfo = curUnit.GetComponent<abUnits>();

                    neededInfo.dropped = true;    

                    // Cell names are mapped R to K and C to Q to land on the mirrored board;
                    // netAttackCase applies the reverse mapping.
                    neededInfo.unitCasePostion = splitCells[i].Replace("R", "K").Replace("C", "Q");

                    GameObject curPositionned = GameObject.Find(neededInfo.unitCasePostion);
                    if(curPositionned != null)
                    {
                        neededInfo.positioned = true;
                        neededInfo.isStartPosition = false;

                        Vector2 newVect2 = curPositionned.transform.position;
                        // Raised 0.15 above the cell's centre. The shadow's z is then set to -0.1
                        // for left-oriented units and 0.1 otherwise.
                        Vector2 newPosition = new Vector2(newVect2.x , newVect2.y + 0.15f);

                        curUnit.transform.position = newPosition;

                        neededInfo.isLeftOriented = (splitOrient[i] == "0" ? false : true);

                        Vector3 shadowHLPos = neededInfo.shadowHL.transform.localPosition;
                        neededInfo.shadowHL.transform.localPosition = new Vector3(shadowHLPos.x , 
                                                                                 shadowHLPos.y , 
                                                                                 (neededInfo.isLeftOriented ? (-0.1f) : (0.1f)));
                        neededInfo.posIsOK();
                    }

                }

            }

            remoteUnitsOK = true;

        }
    }

    public void AIPlacementUnits()
    {
        DialogIAplacing.Instance.Show();
        StartCoroutine(checkIsIAPositioned());

    }

    /// <summary>
    /// Polls every 0.5 s until both placements are in. It then hides the opponent's units, moves
    /// the camera, enters Playing, and shows the card button for whoever has the turn when cards
    /// are on.
    /// </summary>
    IEnumerator checkIsIAPositioned()
    {
        while(!(remoteUnitsOK && localUnitsOK))
        {
            yield return new WaitForSeconds(0.5f);
        }

        deactivateAIUnits();
        DialogIAplacing.Instance.Close();
        moveCam();
        gameState = gameStateEnum.Playing;

        if(playWithCards && playerTurn == playerTurnEnum.playerOne)
        {
            btCarteJ1.SetActive(true);
        }

        if(playWithCards && playerTurn == playerTurnEnum.playerTwo)
        {
            btCarteJ2.SetActive(true);
        }

    }
    #endregion

    #region Attack funtions
    /// <summary>
    /// The same three random values are stored, sent to the opponent and applied locally, so both
    /// sides resolve the shot with them. While treatingAttack is set, nothing is sent or applied,
    /// although the values are still stored.
    /// </summary>
    public override void AttackCase(GameObject tile)
    {
        int[] pre = preBakedRandom();
        int rndm1 = pre[0];
        int rndm2 = pre[1];
        int rndm3 = pre[2];

        CardAttackRndm1 = pre[0];
        CardAttackRndm2 = pre[1];
        CardAttackRndm3 = pre[2];

        if (!treatingAttack)
        {
            onlineNetPlayer.CmdSendAttackCell(tile.name, playedCardId, rndm1, rndm2, rndm3);
            oNetAttackCase(tile.name, playedCardId, rndm1 , rndm2, rndm3);
        }
        else
        {
        }
    }


    /// <summary>
    /// Reuses the triple stored by the last AttackCase instead of drawing new values.
    /// </summary>
    public override void internAttackCase(GameObject tile)
    {
        int rndm1 = CardAttackRndm1;
        int rndm2 = CardAttackRndm2;
        int rndm3 = CardAttackRndm3;
        oNetAttackCase(tile.name, playedCardId, rndm1, rndm2, rndm3);
    }

    /// <summary>
    /// Handles an attack received from the network.
    /// </summary>
    public void netAttackCase(string tileName, int oPlayedCardId, int rndm1, int rndm2, int rndm3)
    {

        string tile = string.Empty;

        if (playerTurn == playerTurnEnum.playerTwo)
        {
            // During the opponent's turn, K becomes R and Q becomes C, the reverse of the
            // placement mapping, so the shot lands on the local board.
            tile = tileName.Replace("K", "R").Replace("Q", "C");
        }
        else
        {
            tile = tileName;
        }

        // An attack arriving while another is being resolved is stored and retried every 0.1 s
        // until the first one finishes, each pending attack with its own values.
        if(treatingAttack)
        {
            AttackReceivedTile = tile;
            AttackReceivedCard = oPlayedCardId;
            AttackRndm1 = rndm1;
            AttackRndm2 = rndm2;
            AttackRndm3 = rndm3;
            StartCoroutine(receivedAttackWait(tile, oPlayedCardId, rndm1, rndm2, rndm3));
        }
        else
        {
            oNetAttackCase(tile, oPlayedCardId, rndm1, rndm2, rndm3);
        }

    }

    /// <summary>
    /// Re-enters netAttackCase after 0.1 s. Running the mapping again leaves the name unchanged,
    /// because no K or Q remain in it.
    /// </summary>
    IEnumerator receivedAttackWait(string tileName, int oPlayedCardId, int rndm1, int rndm2, int rndm3)
    {
        yield return new WaitForSeconds(0.1f);
        netAttackCase(tileName, oPlayedCardId, rndm1, rndm2, rndm3);
    }

    /// <summary>
    /// Resolves one shot and marks treatingAttack so that concurrent network attacks wait. Nothing
    /// is resolved unless CaseAttaquee is empty or a card is auto-playing.
    /// </summary>
    public void oNetAttackCase(string tileName, int oPlayedCardId, int rndm1, int rndm2, int rndm3)
    {

        treatingAttack = true;

        GameObject tile = GameObject.Find(tileName);
        playedCardId = oPlayedCardId;


        int myPlayedCard = oPlayedCardId;

        if (CaseAttaquee == string.Empty || cardAutoPlayin)
        {

            isTile = tile;
            CaseAttaquee = tile.name;

            boutonsCarteCtrl(false);

            gameState = gameStateEnum.Waiting;

            int cardFoundOppo = -1;

            // A pending defense card belonging to the side under attack is shown and consumed once
            // by being reset to -1.
            if (P1oppoDefenseCard > 0 && playerTurn == playerTurnEnum.playerTwo)
            {
                btCarteJ1.SetActive(true);
                afficheCarteJ1(P1oppoDefenseCard);
                cardFoundOppo = P1oppoDefenseCard;
                P1oppoDefenseCard = -1;
            }

            if (P2oppoDefenseCard > 0 && playerTurn == playerTurnEnum.playerOne)
            {
                btCarteJ2.SetActive(true);
                afficheCarteJ2(P2oppoDefenseCard);
                cartesManager.disableInGameCard(myPlayedCard);
                RemoveCard(P2oppoDefenseCard);
                cardFoundOppo = P2oppoDefenseCard;
                P2oppoDefenseCard = -1;
            }

            if (cardFoundOppo > 0)
            {
                abCase targCase = tile.GetComponent<abCase>();
                if (!targCase.Attacked)
                {
                    // reponseDefense may redirect the tile and replace the played card. When
                    // Continue is false, the shot ends as a miss that still counts toward the
                    // turn, and the tile is released.
                    List<defResponseData> resp = reponseDefense(cardFoundOppo, tile, myPlayedCard, rndm3);
                    tile = resp[0].attackTile;
                    playedCardId = resp[0].cardID;
                    if (resp[0].Continue == false)
                    {
                        //DEFENSE STOPPED THE ATTACK!!!!
                        
                        lastShotIsDestroyed = false;
                        lastShotIsHit = false;
                        nombreDeCoupsJoues++;
                        checkUnitState();
                        cardFoundOppo = -1;
                        treatingAttack = false;
                        CaseAttaquee = string.Empty;
                        ReleaseTile(tile);

                        return;

                    }
                    else
                    {
                        cardFoundOppo = -1;
                        //continue the show with the updated ID
                    }
                }

            }

            // Card attack. On the local turn the card is disabled and removed from the local hand;
            // on the opponent's turn it is only shown. The received randoms go into
            // netPrebakedRand before playedCardById uses them.
            if (playedCardId >= 0)
            {

                if (isHostLocalPlayer && playerTurn == playerTurnEnum.playerOne)
                {
                    cartesManager.disableInGameCard(playedCardId);
                    RemoveCard(playedCardId);
                }
                else if (!isHostLocalPlayer && playerTurn == playerTurnEnum.playerOne)
                {
                    cartesManager.disableInGameCard(playedCardId);
                    RemoveCard(playedCardId);
                }
                else if (isHostLocalPlayer && playerTurn == playerTurnEnum.playerTwo)
                {
                    afficheCarteJ2(playedCardId);
                }
                else if (!isHostLocalPlayer && playerTurn == playerTurnEnum.playerTwo)
                {
                    afficheCarteJ2(playedCardId);
                }

                netPrebakedRand[0] = rndm1;
                netPrebakedRand[1] = rndm2;
                netPrebakedRand[2] = rndm3;

                playedCardById(tile, playedCardId);

            }
            else
            {
                //NORMAL CASE ATTACK!!!!
                isTile = tile;
                CaseAttaquee = tile.name;
                abCase attTargCase = isTile.GetComponent<abCase>();

                showTarget(isTile);

                // A tile that was already attacked is only released: no shot is counted and no
                // bullet is fired.
                if (!attTargCase.Attacked)
                {
                    attTargCase.Attacked = true;
                    soundManager.Instance.playFXSound(soundManager.Instance.expfire);
                    if (attTargCase.Occupied)
                    {
                        lastShotIsHit = true;
                        CaseUnitHit = true;
                        if (attTargCase.OccupiedBy != string.Empty)
                        {
                            lastShotIsDestroyed = false;
                            GameObject unitTouched = GameObject.Find(attTargCase.OccupiedBy);
                            abUnits unitHit = unitTouched.GetComponent<abUnits>();
                            unitHit.nombreDeCasesHit++;

                            // A unit is destroyed when its hits reach the cells it occupies, for
                            // example on the third hit of a three-cell unit. The destroyed count
                            // goes to the opponent's side or the local side depending on whose
                            // turn it is.
                            if (unitHit.nombreDeCasesHit >= unitHit.nombreDeCasesOcupees)
                            {
                                lastShotIsDestroyed = true;
                                if(playerTurn == playerTurnEnum.playerTwo)
                                {
                                    OpponentNbrDestroyedUnit++;
                                }
                                else
                                {
                                    nbrDestroyedUnit++;
                                }
                                unitHit.IsDestroyed = true;
                                
                                StartCoroutine(showDestroyedUnit(unitTouched));
                            }
                        }


                    }
                    else
                    {
                        lastShotIsDestroyed = false;
                        lastShotIsHit = false;
                        nombreDeCoupsJoues++;
                    }

                    GameObject bullet = Instantiate(obus);

                    // The bullet starts from depart_j1 when the camera has moved and from
                    // depart_j2 otherwise, at local z -7.
                    if (camPositionMoved)
                    {
                        bullet.transform.parent = depart_j1.transform;
                    }
                    else
                    {
                        bullet.transform.parent = depart_j2.transform;
                    }

                    bullet.transform.localPosition = new Vector3(0, 0, -7f);
                }
                else
                {
                    ReleaseTile(isTile);
                }

                // Either ends the match or sets the state back to Playing after this shot.
                checkUnitState();
            }
        }
    }
    #endregion
}
