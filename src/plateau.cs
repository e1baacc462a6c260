using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Lean.Localization;

/// <summary>
/// Solo version of the plateau manager: the second side is the computer (IaPlayer), and every shot
/// is resolved on this machine.
/// </summary>
public class plateau : GamePlateauManager
{
    public static plateau Instance { get; private set; }

    private const string haveQuitBeforeEndGame = "abHQbEG";
    private const string haveQuitBeforeEndGameLeveL = "abHQbEGLvl";

    [Header("Texte quit before end amount")]
    public Text xpLoseAmount;

    private void Awake()
    {
        onlineGaming = false;
        localMulti = false;

        // The newest board wins and an older one is destroyed at once, as in the siblings.
        if (Instance == null)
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

        // Read here rather than in Start, so IaPlayer.Start already sees it when it picks a deck.
        if (PersistentManagerScript.Instance != null)
        {
            playWithCards = PersistentManagerScript.Instance.playWithCards;
        }
    }

    private void Start()
    {
        stopHomeMusic();

        gameState = gameStateEnum.Position;
        oppoPlayerType = oppoPlayerTypeEnum.machine;
        nombreDeCoups = 1;
        nombreDeCoupsJoues = 0;
        nbrDestroyedUnit = 0;

        gameStateText.text = LeanLocalization.GetTranslationText("placeUnits");

        dicoUnits = PlayerPrefs.GetString("dicoUnits", string.Empty);
        dicoCells = PlayerPrefs.GetString("dicoCells", string.Empty);
        dicoOrientation = PlayerPrefs.GetString("dicoOrientation", string.Empty);

        Image player1Icon = player1Img.GetComponent<Image>();
        player1Icon.sprite = rankList[PlayerPrefs.GetInt("rkcoef", 0)];

        if (playWithCards)
        {
            currentCardsLeft = PlayerPrefs.GetInt("rkcoef", 0);
            getCardsLeft();
        }

        // No host here: this side draws who begins.
        playerTurn = (Random.value < 0.5f) ? playerTurnEnum.playerOne : playerTurnEnum.playerTwo;

        Plateaux(Conteneur1);
        Plateaux(Conteneur2);
    }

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

                // The computer plays its turn until its shot count is reached, but never while its
                // air strike is still passing (a unit destroyed on the way makes the state Playing
                // before the strike's last shot).
                if (nombreDeCoupsJoues < nombreDeCoups)
                {
                    if (!IsInvoking("launchAirStrike"))
                    {
                        forgetUnshotTiles();
                        IaPlayer.Instance.playTurn();
                    }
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
    /// IaPlayer marks each square it aims at as used. A square aimed at for a card that does not
    /// shoot it (scouts, drone, missile) or whose shot a defence card stopped was never shot: it is
    /// given back, so the computer can still find every unit and always has a square left.
    /// </summary>
    void forgetUnshotTiles()
    {
        IaPlayer.Instance.usedTiles.RemoveAll(i => i >= 0 && !cellsListJ1[plateauTiles[i]].Attacked);
    }

    public override void checkUnitState()
    {
        // Once over, later calls (the rest of a card's shots) change nothing.
        if (gameState == gameStateEnum.GameOver)
        {
            return;
        }

        int deadUnits = 0;
        foreach (GameObject item in gameUnitsList)
        {
            if (item.GetComponent<abUnits>().IsDestroyed)
            {
                deadUnits++;
            }
        }

        int oppoDeadUnits = 0;
        foreach (GameObject item in AiGameUnitsList)
        {
            if (item.GetComponent<abUnits>().IsDestroyed)
            {
                oppoDeadUnits++;
            }
        }

        if (deadUnits >= gameUnitsList.Count || oppoDeadUnits >= AiGameUnitsList.Count)
        {
            gameState = gameStateEnum.GameOver;
            if (deadUnits >= gameUnitsList.Count)
            {
                PlayerPrefs.SetString("lastWinner", "oppoPlayer");
                DialogWinLose.Instance.winLoseText.text = LeanLocalization.GetTranslationText("playerLoses");
                StartCoroutine(showDialog());
                scoreManager.Instance.winLose(false, nbrDestroyedUnit, "IA", false);
            }
            else
            {
                PlayerPrefs.SetString("lastWinner", "Player1");
                DialogWinLose.Instance.winLoseText.text = LeanLocalization.GetTranslationText("playerWins");
                StartCoroutine(showDialog());
                scoreManager.Instance.winLose(true, nbrDestroyedUnit, "IA", false);
            }

            // The game is over: leaving now costs nothing.
            PlayerPrefs.SetInt(haveQuitBeforeEndGame, 0);
        }
        else
        {
            gameState = gameStateEnum.Playing;
        }
    }

    IEnumerator showDialog()
    {
        boutonRetour.SetActive(false);
        yield return new WaitForSeconds(2.5f);
        DialogWinLose.Instance.Show();
    }

    /// <summary>
    /// Before the start or after the end, straight back to the menu; during a game the player is
    /// first shown the XP that quitting costs.
    /// </summary>
    public void retrouMenu()
    {
        if (PlayerPrefs.GetInt(haveQuitBeforeEndGame) == 0)
        {
            exitGame();
        }
        else
        {
            DialogQuitGame.Instance.Show();
            xpLoseAmount.text = scoreManager.Instance.loseAmount("IA", PersistentManagerScript.Instance.IA_Level).ToString();
        }
    }

    /// <summary>
    /// Leaves for the menu. A game left unfinished keeps its quit flag, so scoreManager takes the
    /// penalty at the next start.
    /// </summary>
    public void exitGame()
    {
        DialogRetour.Instance.Show();
        SceneManager.LoadScene("MainMenu");
    }

    public void demarrer()
    {
        if (checkUnitPosition())
        {
            if (!DialogPostion.Instance.isVisible)
            {
                DialogPostion.Instance.Show();
            }
            return;
        }

        if (setTilesWithRealUnitInfo())
        {
            boutonStart.SetActive(false);
            boutonSave.SetActive(false);
            boutonRecup.SetActive(false);

            // The layout is committed: no more dragging or turning while the computer places.
            gameState = gameStateEnum.Waiting;

            // From here a quit counts as leaving a started game at this level.
            PlayerPrefs.SetInt(haveQuitBeforeEndGame, 1);
            PlayerPrefs.SetInt(haveQuitBeforeEndGameLeveL, PersistentManagerScript.Instance.IA_Level);

            AIPlacementUnits();
        }
        else
        {
            if (!DialogPostion.Instance.isVisible)
            {
                DialogPostion.Instance.Show();
            }
        }
    }

    public void AIPlacementUnits()
    {
        DialogIAplacing.Instance.Show();
        StartCoroutine(placeAIUnits());
    }

    /// <summary>
    /// Each computer unit is put on a random square of the Joueur2 grid with a random orientation,
    /// again until the squares' own fit check accepts it (abCase commits it through
    /// abUnitDrag.SimuOnDrop, which marks it positioned). Then play starts.
    /// </summary>
    IEnumerator placeAIUnits()
    {
        List<abCase> grid = new List<abCase>(cellsListJ2.Values);
        foreach (GameObject unit in AiGameUnitsList)
        {
            abUnits data = unit.GetComponent<abUnits>();
            while (!data.positioned)
            {
                abCase square = grid[Random.Range(0, grid.Count)];
                data.isLeftOriented = Random.value < 0.5f;
                unit.transform.eulerAngles = new Vector3(0, data.isLeftOriented ? 180 : 0, 0);
                Vector2 squarePos = square.transform.position;
                unit.transform.position = new Vector2(squarePos.x, squarePos.y + 0.15f);
                // A few physics steps for the square's trigger to check the fit.
                yield return new WaitForSeconds(0.1f);
            }
        }

        deactivateAIUnits();
        DialogIAplacing.Instance.Close();
        moveCam();
        gameState = gameStateEnum.Playing;

        if (playWithCards && playerTurn == playerTurnEnum.playerOne)
        {
            btCarteJ1.SetActive(true);
        }
        if (playWithCards && playerTurn == playerTurnEnum.playerTwo)
        {
            btCarteJ2.SetActive(true);
        }
    }

    public override void AttackCase(GameObject tile)
    {
        // The player shoots at the Joueur2 grid and the computer at the Joueur1 grid; a tap on the
        // other grid is no shot.
        if (tile.GetComponent<abCase>().joueur2 != (playerTurn == playerTurnEnum.playerOne))
        {
            return;
        }

        if (busy())
        {
            // The computer's next shot waits for the last one to be resolved, as netAttackCase
            // does; a tap meanwhile is dropped, as in oNetplateau.
            if (playerTurn == playerTurnEnum.playerTwo)
            {
                StartCoroutine(attackWhenFree(tile));
            }
            return;
        }

        resolveAttack(tile);
    }

    /// <summary>
    /// A shot is still being resolved: its tile not released yet, a shell still in the air (card 1
    /// frees the turn before its shell lands) or an air strike (cards 5, 7 and 13) still passing.
    /// </summary>
    bool busy()
    {
        return treatingAttack || IsInvoking("launchAirStrike")
            || depart_j1.GetComponentInChildren<Projectile>() != null
            || depart_j2.GetComponentInChildren<Projectile>() != null;
    }

    IEnumerator attackWhenFree(GameObject tile)
    {
        while (busy())
        {
            yield return new WaitForSeconds(0.2f);
        }
        // Checked again: the turn may have passed meanwhile.
        AttackCase(tile);
    }

    public override void internAttackCase(GameObject tile)
    {
        resolveAttack(tile);
    }

    /// <summary>
    /// Resolves one shot as oNetAttackCase does: the defence card of the side shot at first, then
    /// an attack card, else a plain shot. treatingAttack stays true until the tile is released.
    /// </summary>
    void resolveAttack(GameObject tile)
    {
        treatingAttack = true;
        isTile = tile;
        CaseAttaquee = tile.name;
        boutonsCarteCtrl(false);
        gameState = gameStateEnum.Waiting;

        int myPlayedCard = playedCardId;
        int defCard = -1;

        if (P1oppoDefenseCard > 0 && playerTurn == playerTurnEnum.playerTwo)
        {
            btCarteJ1.SetActive(true);
            afficheCarteJ1(P1oppoDefenseCard);
            defCard = P1oppoDefenseCard;
            P1oppoDefenseCard = -1;
        }

        if (P2oppoDefenseCard > 0 && playerTurn == playerTurnEnum.playerOne)
        {
            btCarteJ2.SetActive(true);
            afficheCarteJ2(P2oppoDefenseCard);
            // The player's card met the defence: it is spent whatever the defence does.
            cartesManager.disableInGameCard(myPlayedCard);
            RemoveCard(myPlayedCard);
            defCard = P2oppoDefenseCard;
            P2oppoDefenseCard = -1;
        }

        if (defCard > 0 && !tile.GetComponent<abCase>().Attacked)
        {
            List<defResponseData> resp = reponseDefense(defCard, tile, myPlayedCard, 0);
            tile = resp[0].attackTile;
            playedCardId = resp[0].cardID;
            if (!resp[0].Continue)
            {
                // The defence stopped the shot: it still counts as one.
                lastShotIsDestroyed = false;
                lastShotIsHit = false;
                nombreDeCoupsJoues++;
                checkUnitState();
                treatingAttack = false;
                CaseAttaquee = string.Empty;
                ReleaseTile(tile);
                return;
            }
        }

        if (playedCardId >= 0)
        {
            if (playerTurn == playerTurnEnum.playerOne)
            {
                cartesManager.disableInGameCard(playedCardId);
                RemoveCard(playedCardId);
            }
            else
            {
                afficheCarteJ2(playedCardId);
            }
            // Offline the cards draw their own random values (preBakedRandom).
            playedCardById(tile, playedCardId);
            return;
        }

        isTile = tile;
        CaseAttaquee = tile.name;
        abCase target = tile.GetComponent<abCase>();
        showTarget(tile);

        if (!target.Attacked)
        {
            target.Attacked = true;
            soundManager.Instance.playFXSound(soundManager.Instance.expfire);
            if (target.Occupied)
            {
                // A hit does not count a shot, so the shooter fires again.
                lastShotIsHit = true;
                CaseUnitHit = true;
                if (target.OccupiedBy != string.Empty)
                {
                    lastShotIsDestroyed = false;
                    GameObject unit = GameObject.Find(target.OccupiedBy);
                    abUnits data = unit.GetComponent<abUnits>();

                    // The computer is told what it hit, so it can follow up on that unit.
                    if (playerTurn == playerTurnEnum.playerTwo)
                    {
                        IaPlayer.Instance.unitHit = data;
                        IaPlayer.Instance.IaLastHitList[data] = data;
                        IaPlayer.Instance.usedTiles.Add(plateauTilesKeys[tile.name]);
                        IaPlayer.Instance.lastShotHitInt = plateauTilesKeys[tile.name];
                    }

                    data.nombreDeCasesHit++;
                    if (data.nombreDeCasesHit >= data.nombreDeCasesOcupees)
                    {
                        data.IsDestroyed = true;
                        lastShotIsDestroyed = true;
                        if (playerTurn == playerTurnEnum.playerTwo)
                        {
                            IaPlayer.Instance.resetDestroyedUnits(data);
                            totalP2UnitsLeft -= 1;
                        }
                        else
                        {
                            nbrDestroyedUnit++;
                            totalP1UnitsLeft -= 1;
                        }
                        StartCoroutine(showDestroyedUnit(unit));
                    }
                }
            }
            else
            {
                lastShotIsDestroyed = false;
                lastShotIsHit = false;
                nombreDeCoupsJoues++;
            }

            // The shell starts from the launcher of the side the camera faces.
            GameObject shell = Instantiate(obus);
            if (camPositionMoved)
            {
                shell.transform.parent = depart_j1.transform;
            }
            else
            {
                shell.transform.parent = depart_j2.transform;
            }
            shell.transform.localPosition = new Vector3(0, 0, -7f);
        }
        else
        {
            ReleaseTile(tile);
        }

        checkUnitState();
    }
}
