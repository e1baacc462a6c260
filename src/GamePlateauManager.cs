/*
 * Runs a two-board artillery game in Unity: it builds both isometric tile grids, saves and
 * restores the player's unit layout, resolves each shot on a tile, plays the effect cards and
 * swaps turns while moving the camera to the board under fire. Tiles are named from their row and
 * column and indexed in cellsListJ1 and cellsListJ2, and the card methods build those names and
 * find the tiles with GameObject.Find. Card methods fill caseStr and cardTile, then pass each
 * target to cardAttackCase, either directly or through ASshot from a timed dropBomb or a repeated
 * launchAirStrike; the last target ends the card and calls checkUnitState. The shot counters, the
 * last-shot flags, the targetHit markers and the attack fields isTile and CaseAttaquee are shared
 * state, reset by changeTurn and the release methods. Hooks such as internAttackCase and
 * checkUnitState are empty here and virtual, so a derived class can supply them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GamePlateauManager : MonoBehaviour {
	
	public bool isHostLocalPlayer;
	/// <summary>
	/// When true, card randomness comes from netPrebakedRand or the passed randET instead of local
	/// Random calls, and showTarget leaves the AI gear object alone.
	/// </summary>
	public bool onlineGaming;
	public bool localMulti;
	
	/// <summary>
	/// Must refer to the scene camera before moveCam is called, because moveCamera moves it
	/// directly.
	/// </summary>
	protected Camera _mainCamera;
	public CameraShake cameraShake;
	
	//gameState
	public bool cardAutoPlayin;
	/// <summary>
	/// Set to Waiting for the 2.5 s turn handover in changeTurn and back to Playing after it;
	/// GameOver makes changeTurn do nothing.
	/// </summary>
	public gameStateEnum gameState;
	public playerTurnEnum playerTurn;
	public oppoPlayerTypeEnum oppoPlayerType;
	
	/// <summary>
	/// Shots allowed in the current turn; changeTurn resets it to 1, playCard0 and playCard4 raise
	/// it by one and two, and playCard1 and the area cards set it to 3 or to their target count.
	/// </summary>
	public int nombreDeCoups;
	/// <summary>
	/// Shots already made this turn; each fresh tile in cardAttackCase and each reveal card adds
	/// one, and changeTurn resets it to 0.
	/// </summary>
	public int nombreDeCoupsJoues;
	
	/// <summary>
	/// Set true only by cardAttackCase when the machine opponent hits a unit, and cleared by the
	/// reveal cards.
	/// </summary>
	public bool lastShotIsHit;
	/// <summary>
	/// True only after a shot that finishes a unit; exploseAndBlastMark shakes the camera when it
	/// is set.
	/// </summary>
	public bool lastShotIsDestroyed;
	/// <summary>
	/// Counts units destroyed on player one's turns.
	/// </summary>
	protected int nbrDestroyedUnit;
	
	[Header ("Game state info")]
	public Text gameStateText;
	public Image gameStateBg;
	public GameObject player1Img;
	public GameObject player2Img;
	public string oppNickName;
	public int oppRank;
	public GameObject yourTurn;
	
	[Header ("Plateau")]
	//Plateaux
	public GameObject[] BoardTilePrefab;
	/// <summary>
	/// Index into BoardTilePrefab, overwritten for each tile by Plateaux to lay out the
	/// checkerboard.
	/// </summary>
	protected int tileChoice=2;
	public GameObject Conteneur1,Conteneur2;
	/// <summary>
	/// Plateaux starts the top tile at this height and lowers each tile by step for every unit of
	/// row plus column.
	/// </summary>
	protected float YstartPosH=4.5f;
    protected float step= 0.5f;

	//unitsList
	[Header ("Unités Joueur")]
	public List<GameObject> gameUnitsList = new List<GameObject>();
	
	[Header ("Unités AI")]
	public List<GameObject> AiGameUnitsList = new List<GameObject>();

	/// <summary>
	/// Player one's tile names in creation order; plateauTilesKeys maps each name to its position
	/// in that order.
	/// </summary>
	public List<string> plateauTiles = new List<string>();
	/// <summary>
	/// Only player one's tiles are keys here, so looking up a player two tile name throws.
	/// </summary>
	public Dictionary<string,int> plateauTilesKeys = new Dictionary<string,int>();
	//
	//Bouton Cartes
	[Header ("Boutons cartes")]
	public bool playWithCards;
	public cartesManager cartesManager;
	public GameObject btCarteJ1,btCarteJ2;
	public Image btCarteJ1Image, btCarteJ2Image;
	public Sprite btCarteStaticImage;
	public Text cardsLeftText;
	public int currentCardsLeft;
	/// <summary>
	/// Id of the last card played by player one that has not yet been charged; RemoveCard compares
	/// against it and sets it back to null.
	/// </summary>
	protected int? currentCardsUsed;
	public int playedCardId;
	
	[Header ("Limites des plateaux")]
	//Limites des Plateaux
	public GameObject limitBoundaries_j1;
	public GameObject limitBoundaries_j2;
	/// <summary>
	/// Cells per side of each square board. The card methods read the row and the column from one
	/// character each, so their name parsing holds only for values up to 9.
	/// </summary>
	public int nbrCases;
	
	[Header ("Départ des obus")]
	//Positionnement départ des obus
	public GameObject depart_j1, depart_j2;
	
	[Header ("Unités Ennemies Radar")]
	public GameObject radar, uneCase, deuxCases1, deuxCases2, troisCases1, troisCases2, cinqCases;
	
	[Header ("Unités Joueur Radar")]
	public GameObject radarJ1, uneCaseJ1, deuxCases1J1, deuxCases2J1, troisCases1J1, troisCases2J1, cinqCasesJ1;
	
	/// <summary>
	/// Tile name to cell component for each board, filled by Plateaux; player one's tiles are named
	/// like R3C5 and player two's like K3Q5.
	/// </summary>
	public Dictionary<string,abCase> cellsListJ1 = new Dictionary<string,abCase>();
	public Dictionary<string,abCase> cellsListJ2 = new Dictionary<string,abCase>();
	/// <summary>
	/// Cell name to unit name for the layout being saved, rebuilt by checkUnitPosition; two units
	/// on the same cell leave only the later one.
	/// </summary>
	public Dictionary<string,string> UnitsInCell = new Dictionary<string,string>();
	/// <summary>
	/// Unit name to its left-orientation flag, written together with UnitsInCell.
	/// </summary>
	public Dictionary<string,bool> UnitsOrientation = new Dictionary<string,bool>();
	
	public bool countDown;
	
	/// <summary>
	/// Pipe-separated layout strings in matching order, written by savePositions and read back by
	/// recupPosWork; entry i of each string belongs to the same unit.
	/// </summary>
	public string dicoUnits, dicoCells, dicoOrientation;
	
	[Header ("Boutons du bas")]
	public GameObject boutonSave;
	public GameObject boutonRecup;
	public GameObject boutonStart;
	public GameObject boutonRetour;
	
	[Header ("Case attaquée")]
	public GameObject isTile;
	protected bool CaseUnitHit;
	public GameObject obus;
	public GameObject explosion_land;
	public GameObject BigExplosion_land;
	public GameObject explosion_smoke;
	public GameObject smokeHit;
	public GameObject target;
	public Sprite caseBlastMark;
	public Sprite caseBlastMarkHit;
	public string CaseAttaquee=string.Empty;
	public string AttackReceivedTile;
	/// <summary>
	/// Tile to its target marker, added by showTarget. ReleaseTile hides a marker but keeps the
	/// entry, and changeTurn drops every entry.
	/// </summary>
	public Dictionary<GameObject,GameObject> targetHit=new Dictionary<GameObject,GameObject>();
	public bool treatingAttack;
	/// <summary>
	/// Mirrors the last call to boutonsCarteCtrl.
	/// </summary>
	public bool peutJouerCarte;
	
	
	[Header ("Mouvement camera")]
	//Camera Mouvement
	private Vector3 targetPosition;
	public float smoothTime= 0.08f;
	/// <summary>
	/// SmoothDamp state carried from one moveCamera tick to the next.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	/// <summary>
	/// True while the camera targets player two's board; cardAttackCase uses it to choose the
	/// launch point a shell starts from.
	/// </summary>
	protected bool camPositionMoved;
	private bool camMoving;
	/// <summary>
	/// Number of moveCamera ticks since the last moveCam, which resets it to 0.
	/// </summary>
	public int movingCamIncremt;
	
	//Cards Animation
    private Vector2 playedCardPos;
    private GameObject playedCardGO;
    public bool shellFire;
    /// <summary>
    /// Tile names picked by the last area or reveal card, read again by uncoverUnitsInTiles.
    /// </summary>
    private List<string> caseStr = new List<string>();
    /// <summary>
    /// Candidate opponent units for the reveal and targeting cards; the indices from preBakedRandom
    /// or netPrebakedRand point into this list.
    /// </summary>
    public List<GameObject> randUnitSelect = new List<GameObject>();
	/// <summary>
	/// Tiles the current card will shoot or has revealed, in firing order.
	/// </summary>
	public List<GameObject> cardTile = new List<GameObject>();
	
	[Header ("Defense Card Info")]
	//Defense
	public int P1oppoDefenseCard=0;
	public int P2oppoDefenseCard=0;
	public playerTurnEnum playerOnDefense;

	/// <summary>
	/// Same layout as the result of preBakedRandom: two unit indices and one empty-cell index. It
	/// is read instead of local randomness when onlineGaming is set.
	/// </summary>
	public int[] netPrebakedRand = new int[3];
	
	[Header ("Cartes anims")]
	//cardsGO
	public GameObject card3,card5,card6,card7,card8,card9;
	public GameObject card12,card13;
	
	[Header ("Cases dévoilées")]
	//TilesToodel
	public Sprite uncoveredTile;
	public Sprite uncoveredTileHit;
	
	[Header ("Units Left")]
	//CountUnitsGO
	public int totalP1UnitsLeft = 6;
    public int totalP2UnitsLeft = 6;
	public List<Sprite> rankList = new List<Sprite>();
    
    /// <summary>
    /// Empty in this class; virtual so a derived class can supply the behaviour.
    /// </summary>
    public virtual void oppHasLeft () {
    	
    }
    
    /// <summary>
    /// Empty in this class; virtual so a derived class can supply the behaviour.
    /// </summary>
    public virtual void actionToCall () {
    	
    }
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
	
	/// <summary>
	/// Removes the object named musicManager if the scene still holds one; otherwise nothing
	/// happens.
	/// </summary>
	public void stopHomeMusic(){
    	GameObject musicGO = GameObject.Find("musicManager");
    	if(musicGO != null){
    		Destroy(musicGO);
    	}
    }
    
	//gameState control
	public IEnumerator changeTurn ()
    {
    	
        // Does nothing once the game is over. Otherwise it holds Waiting for 2.5 s, resets the
        // shot budget to one and hands over the turn. It then re-enables the card buttons, clears
        // this turn's target markers and moves the camera to the board the new player attacks.
        if (gameState != gameStateEnum.GameOver) {     
            gameState = gameStateEnum.Waiting;
            yield return new WaitForSeconds(2.5f);
            nombreDeCoupsJoues = 0;
            nombreDeCoups = 1;
            if (playerTurn == playerTurnEnum.playerOne) {
                playerTurn = playerTurnEnum.playerTwo;
                if (playWithCards) {
                    btCarteJ1.SetActive(false);
                    btCarteJ2.SetActive(true);
                    boutonsCarteCtrl(true);
                }
            } else {
                playerTurn = playerTurnEnum.playerOne;
                // Shows the turn banner 0.5 s in and hides it at 4 s; this happens only when the
                // turn passes back to player one.
                Invoke("openYourTurnDialog", 0.5f);
                Invoke("closeYourTurnDialog", 4f);
                if (playWithCards) {
                    // Refreshes the counter, and disables every card when none are left, before
                    // the buttons are re-enabled.
                    getCardsLeft();
                    btCarteJ2.SetActive(false);
                    btCarteJ1.SetActive(true);
                    boutonsCarteCtrl(true);
                }
            }
            gameState = gameStateEnum.Playing;
            // Drops any card image shown during the last turn.
            btCarteJ1Image.sprite = btCarteStaticImage;
            btCarteJ2Image.sprite = btCarteStaticImage;
            if (targetHit.Count>0) {
            	targetHit=new Dictionary<GameObject,GameObject>();
            }
            moveCam();
        }
    }
    
    private void openYourTurnDialog() {
    	yourTurn.SetActive(true);
    }
    
    private void closeYourTurnDialog() {
    	yourTurn.SetActive(false);
    }
    
    /// <summary>
    /// Empty in this class; virtual so a derived class can supply the behaviour.
    /// </summary>
    public virtual void fakeFunction () {
    	
    }
    
    /// <summary>
    /// Overwrites rather than adds, so a repeated cell name or unit name keeps only the latest
    /// value.
    /// </summary>
    public void UpdateUnitsInCell(string CellName,string UnitName, bool isLeftOriented)
    {
        UnitsInCell[CellName] = UnitName;
        UnitsOrientation[UnitName]=isLeftOriented;
    }
    
    /// <summary>
    /// Builds an nbrCases by nbrCases grid under Conteneur. A container named Joueur2 gets K and Q
    /// names and a (21, 12) offset, and its tiles go into cellsListJ2. Joueur1 gets R and C names
    /// and also fills plateauTiles. Any other name gets R and C names with no offset, but its tiles
    /// still go into cellsListJ2.
    /// </summary>
    public void Plateaux(GameObject Conteneur)
    {
        float x, y, z;
        string colChar="C", rowChar="R";
        float offsetx=0;
        float offsety=0;
        bool _joueur2=false;
        if (Conteneur.name=="Joueur2") {
        	colChar="Q";
        	rowChar="K";
        	offsetx=21f;
        	offsety=12f;
        	_joueur2=true;
        }
        int col = 1; int row = 1;
        int test = 0;
        for (int i = 0; i < nbrCases; i++) {
        	//ligne
            for (int j = 0; j < nbrCases; j++) {
            	//colone
                if ((j + i) % 2 != 0) {
                    // An odd row plus column uses prefab 0 and an even one uses prefab 1, which
                    // gives a checkerboard.
                    tileChoice = 0;
                }
                else {
                    tileChoice = 1;
                }
                 
                // Isometric placement: x grows with the column and falls with the row, and y falls
                // with their sum. With nbrCases 9, row index 2 and column index 4 give x 2, y 4.5
                // - 7 * 0.5 = 1 and z 9 - 3.5 = 5.5, so tiles lower on the screen get a smaller z.
                x = j-i;
                y = (YstartPosH - (j + i + 1) * step);
                z = (i + 1) * step;
                z = (nbrCases - (j + i + 1) * step);
                GameObject tile = Instantiate(BoardTilePrefab[tileChoice], Vector2.zero, Quaternion.identity);
                tile.transform.position = new Vector3(x+offsetx, y+offsety, z);
                tile.transform.parent = Conteneur.transform;
                abCase c = tile.GetComponent<abCase>();
                c.ROW = i + 1;
                c.COL = j + 1;
                c.joueur2=_joueur2;
                // The name is row letter, row, column letter and column, both counted from 1:
                // indices 2 and 4 on player one's board give R3C5.
                tile.name=rowChar+(i+1).ToString()+colChar+(j+1).ToString();
                row++;
                if (Conteneur.name=="Joueur1") {
                	// Dictionary.Add throws on a repeated name, so building the same board twice
                	// throws.
                	cellsListJ1.Add(tile.name,c);
                	plateauTiles.Add(tile.name);
                	// Row-major position: with nbrCases 9, R3C5 gets 2 * 9 + 4 = 22.
                	plateauTilesKeys[tile.name]=test;
                	test++;
                } else {
                	cellsListJ2.Add(tile.name,c);
                }
            }
            row = 1;
            col++;
        }
        if (_joueur2) {
        	// The layout buttons appear only once player two's board exists.
        	boutonStart.SetActive(true);
        	boutonSave.SetActive(true);
			boutonRecup.SetActive(true);
        }
    }
    
    
    /// <summary>
    /// Tints the save button red while it works. If checkUnitPosition reports an unplaced unit, it
    /// shows the position dialog and stops. Otherwise it writes the layout from UnitsInCell into
    /// the three dico strings and PlayerPrefs, then blinks the button.
    /// </summary>
    public void savePositions()
	{
		//CaseNameSaving
		Image savePositionImg = boutonSave.GetComponent<Image>();
		savePositionImg.color = (new Color32(255, 0, 0, 255));
		if(checkUnitPosition())
		{
			if(!DialogPostion.Instance.isVisible)
			DialogPostion.Instance.Show();
			savePositionImg.color = new Color32(83, 169, 255, 255);
			return;
		}
		else
		{
			dicoUnits = string.Empty;
			dicoCells = string.Empty;
			dicoOrientation = string.Empty;
			// Each entry adds one value to all three strings, so they stay aligned: two units give
			// strings such as A|B, R1C1|R4C4 and 1|0 once the trailing pipe is cut.
			foreach (KeyValuePair<string,string> positions in UnitsInCell) {
                //Dico save
				dicoUnits += positions.Value+"|";
				dicoCells += positions.Key+"|";
                dicoOrientation += (UnitsOrientation[positions.Value]?"1":"0")+"|";
			}
            //delete useless chars
			dicoUnits = dicoUnits.Remove(dicoUnits.Length-1);
			dicoCells = dicoCells.Remove(dicoCells.Length-1);
			dicoOrientation = dicoOrientation.Remove(dicoOrientation.Length-1);
            //save data locally in Playerprefs
            PlayerPrefs.SetString("dicoUnits", dicoUnits);
            PlayerPrefs.SetString("dicoCells", dicoCells);
            PlayerPrefs.SetString("dicoOrientation", dicoOrientation);
            PlayerPrefs.Save();
			
			savePositionImg.color = new Color32(83, 169, 255, 255);
			StartCoroutine(Blink(savePositionImg));
		}
	}
    
    
    /// <summary>
    /// Toggles between the current colour and green every 0.25 s for 12 steps (3 s); the even count
    /// leaves the button on its starting colour.
    /// </summary>
    private IEnumerator Blink(Image img) {
        Color defaultColor = img.color;
        int numFlashes = 12;
        for (int i = 0; i < numFlashes; i++) {
            if (img.color == defaultColor) {
                img.color = new Color32(14, 208, 15, 255);
            } else {
                img.color = defaultColor;
            }
            yield return new WaitForSeconds(0.25f);
        }
        yield return new WaitForSeconds(1f);
    }
    
    /// <summary>
    /// A single pass of the foreach clears every player one cell and brings vi up to the total. The
    /// loop therefore ends after one frame's yield, and the saved layout is then restored.
    /// </summary>
    private IEnumerator resertCellsJ1 () {
    	int vi=0;
		int countVi= cellsListJ1.Count;
    	while (vi<countVi) {
    		foreach (KeyValuePair<string, abCase> cells in cellsListJ1) {
    			//Reset cells
    			cells.Value.Occupied=false;
    			cells.Value.OccupiedBy=string.Empty;
    			vi++;
    		}
    		yield return null;
    	}
  
    	recupPosWork();
    }
    
    public void recupPos ()
    {
    	// Runs only when a layout string exists; an empty dicoUnits leaves the board untouched.
    	if (dicoUnits.Length>0) {
    		DialogRecup.Instance.Show();
    		//reset all units position and UI
			foreach (GameObject unit in gameUnitsList) {
				abUnits data = unit.GetComponent<abUnits>();
				if (data.positioned) {
					data.positioned=false;
					data.unitCasePostion=string.Empty;
					data.unitCasePosAvant=string.Empty;
					data.unitCasePosApres=string.Empty;
					data.unitCasePosAvantGa=string.Empty;
		            data.unitCasePosAvantDr=string.Empty;
                    
                    // Parks the unit off the board at (-10, -10) until recupPosWork places it
                    // again.
                    unit.transform.position= new Vector2(-10f, -10f);
				}
			}
			// The coroutine clears the cells first and then calls recupPosWork.
			StartCoroutine(resertCellsJ1 ());
    	}
		
    }
    /// <summary>
    /// Walks the three saved strings in parallel and moves each named unit 0.15 above its saved
    /// cell, restoring its orientation. A unit missing from the scene is skipped. A unit whose cell
    /// is not found keeps the saved cell name but is not placed. Each placed unit gets its
    /// placement count, starting at 1, which recup uses to tell when the last one is done.
    /// </summary>
    public void recupPosWork (){
    	string[] units= dicoUnits.Split('|');
		string[] cells= dicoCells.Split('|');
        string[] orientation= dicoOrientation.Split('|');
		int unitCount=0;
		for (int i=0; i < units.Length; i++) {
			//unit in board
			GameObject unit = GameObject.Find(units[i]);
			if (unit != null) {
				abUnits data = unit.GetComponent<abUnits>();
				data.dropped = true;
				data.unitCasePostion=cells[i];
				GameObject Tcase = GameObject.Find(data.unitCasePostion);
				if (Tcase!=null) {
					data.positioned=true;
					data.isStartPosition=false;
					Vector2 tPos = Tcase.transform.position;
	                Vector2 uPos = new Vector2(tPos.x,tPos.y+0.15f);
	                unit.transform.position = uPos;
                	// Only the string 0 means not left-facing; any other value means left-facing.
                	data.isLeftOriented=(orientation[i]=="0"?false:true);
                    Vector3 tempPos= data.shadowHL.transform.localPosition;
                	// The shadow's z is -0.1 when the unit faces left and 0.1 otherwise.
                	data.shadowHL.transform.localPosition=new Vector3(tempPos.x,tempPos.y,(data.isLeftOriented?-0.1f:0.1f));
                	data.eraseOldDropCases (false);
                	
					data.posIsOK();
					unitCount++;
					StartCoroutine(recup(data,unitCount));
				}
			}
        }
    }
    
    /// <summary>
    /// Waits 0.1 s, then calls reCheckPos for this unit. The dialog closes when the count equals
    /// the smaller of the saved unit count and gameUnitsList: with 6 and 6 it closes on the sixth
    /// call. If fewer units were placed than that number, no call matches and the dialog stays
    /// open.
    /// </summary>
    private IEnumerator recup(abUnits data, int Called){
    	
    	yield return new WaitForSeconds(0.1f);
		data.reCheckPos(data);
		
		string[] dUnits= dicoUnits.Split('|');
		int unitcount=Mathf.Min(dUnits.Length, gameUnitsList.Count);
		if (Called == unitcount) {
			DialogRecup.Instance.Close();
		}
    }
    
    /// <summary>
    /// Rebuilds UnitsInCell and UnitsOrientation from the positioned units and returns true if any
    /// unit is not positioned. Each unplaced unit is moved to its default PostionCentre cell, and
    /// its current and stable cell fields are set from the default ones, so a failed save still
    /// puts every unit on the board.
    /// </summary>
    protected bool checkUnitPosition()
    {
        UnitsInCell.Clear();
        UnitsOrientation.Clear();
        bool missingUnits=false;
        foreach (GameObject unit in gameUnitsList)
        {
            abUnits data = unit.GetComponent<abUnits>();
            if (data.positioned)
            {
                UpdateUnitsInCell(data.unitCasePostionStable, unit.name,data.isLeftOriented);
            }
            else
            {
                missingUnits=true;
                data.unitCasePostion = data.PostionCentre;
                data.unitCasePosAvant = data.PostionAvant;
                data.unitCasePosApres = data.PostionApres;
                data.unitCasePosAvantDr = data.PostionAvantGa;
                data.unitCasePosAvantGa = data.PostionAvantDr;

                // GameObject.Find returns null when no object has that name, so PostionCentre must
                // name an existing tile.
                GameObject Tcase = GameObject.Find(data.PostionCentre);
                Vector2 tPos = Tcase.transform.position;
                Vector2 uPos = new Vector2(tPos.x,tPos.y+0.15f);
                data.transform.position = uPos;

                data.unitCasePostionStable = data.PostionCentre;
                data.unitCasePosAvantStable = data.PostionAvant;
                data.unitCasePosApresStable = data.PostionApres;
                data.unitCasePosAvantGaStable = data.PostionAvantGa;
                data.unitCasePosAvantDrStable = data.PostionAvantDr;
            }
        }
        return missingUnits;
    }
    
    /// <summary>
    /// Recomputes player one's occupancy from every unit's current cells. All cells are first
    /// cleared to white, then each cell a unit covers is marked occupied and tinted blue. Returns
    /// false if any covered cell has standCase set; those cells are left unmarked, and the rest are
    /// still filled.
    /// </summary>
    public bool setTilesWithRealUnitInfo(){
    	Dictionary<string,string> realPlan=new Dictionary<string,string>();
    	foreach (GameObject unit in gameUnitsList){
    		abUnits data=unit.GetComponent<abUnits>();
    		// Add throws if two units claim the same cell, so overlapping units make this method
    		// throw.
    		realPlan.Add(data.unitCasePostion,unit.name);
    		if (!string.IsNullOrEmpty(data.unitCasePosAvant))
    			realPlan.Add(data.unitCasePosAvant,unit.name);
    		if (!string.IsNullOrEmpty(data.unitCasePosApres))
    			realPlan.Add(data.unitCasePosApres,unit.name);
    		if (!string.IsNullOrEmpty(data.unitCasePosAvantDr))
    			realPlan.Add(data.unitCasePosAvantDr,unit.name);
    		if (!string.IsNullOrEmpty(data.unitCasePosAvantGa))
    			realPlan.Add(data.unitCasePosAvantGa,unit.name);
    	}
    	
    	//Reset All Cells
    	foreach (KeyValuePair<string,abCase> cells in cellsListJ1){
    		abCase data=cells.Value.GetComponent<abCase>();
    		SpriteRenderer sr=cells.Value.GetComponent<SpriteRenderer>();
    		sr.color=Color.white;
    		data.Occupied=false;
			data.OccupiedBy= string.Empty;
    	}
    	
    	bool caseOk=true;
    	
    	//Fill in All Cells
    	foreach (KeyValuePair<string,string> unit in realPlan){
    		GameObject cell= GameObject.Find(unit.Key);
    		abCase data=cell.GetComponent<abCase>();
    		if (!data.standCase) {
    			data.Occupied=true;
				data.OccupiedBy= unit.Value;
				SpriteRenderer sr=cell.GetComponent<SpriteRenderer>();
				sr.color=new Color(0.5f, 0.5f, 1, 1f);
    		} else {
    			caseOk=false;
    		}
    	}
    	return caseOk;
    }
    
    /// <summary>
    /// Tints occupied player one cells blue and the rest white. The inner foreach raises i to the
    /// cell count in one pass, so the outer loop runs once; with no cells it does not run at all.
    /// </summary>
    public void checkIfTileOccupied(){
    	//ColoredTile
		int i=0;
		int totalCount= cellsListJ1.Count;
		while (i < totalCount) {
			foreach (KeyValuePair<string, abCase> cells in cellsListJ1)
			{
				SpriteRenderer tileColor = cells.Value.GetComponent<SpriteRenderer>();
				if (cells.Value.Occupied) {
					tileColor.color = new Color(0.5f, 0.5f, 1, 1f);
				} else {
					tileColor.color = Color.white;
				}
				i++;
			}
		}
    }
    
    
    /// <summary>
    /// Turns on the 2D collider of every player unit.
    /// </summary>
    public void enableColliders (){
		foreach (GameObject unit in gameUnitsList)
		{
			PolygonCollider2D unitColl = unit.GetComponent<PolygonCollider2D>();
			unitColl.enabled=true;
		}
	}
	
	/// <summary>
	/// Hides every AI unit by disabling its collider and every renderer on it or its children;
	/// showDestroyedUnit and the reveal cards turn those renderers back on.
	/// </summary>
	protected void deactivateAIUnits() {
		foreach (GameObject unit in AiGameUnitsList)
		{
			unit.GetComponent<PolygonCollider2D>().enabled = false;
			Renderer[] renderers= unit.GetComponentsInChildren<Renderer>();
			foreach (Renderer rend in renderers) {
				rend.enabled = false;
			}
		}
	}

	/// <summary>
	/// Only the buttons under btCarteJ1 change; peutJouerCarte records the same state.
	/// </summary>
	public void boutonsCarteCtrl(bool activer){
    	Button[] btList = btCarteJ1.GetComponentsInChildren<Button>();
    	if (activer) {
			peutJouerCarte=true;
    		foreach (Button bt in btList) {
    			bt.interactable=true;
    		}
    	} else {
			peutJouerCarte=false;
    		foreach (Button bt in btList) {
    			bt.interactable=false;
    		}
    	}
    	
    }
    
	/// <summary>
	/// Releases only tiles that have a marker in targetHit: the marker is hidden and the attack
	/// fields are cleared. A tile without a marker leaves isTile and the flags as they are.
	/// </summary>
	public void ReleaseTile(GameObject tile)
	{
		if (targetHit.ContainsKey(tile)) {
			targetHit[tile].SetActive(false);
			treatingAttack=false;
			CaseUnitHit = false;
			isTile=null;
			CaseAttaquee = string.Empty;
		}
	}
	
	/// <summary>
	/// Same reset as ReleaseTile, for cards that shoot nothing and have no marker to hide.
	/// </summary>
	public void ReleaseInofenssiveCardTile ()
	{
		treatingAttack=false;
		CaseUnitHit = false;
		isTile=null;
		CaseAttaquee = string.Empty;
	}
	
	/// <summary>
	/// Needs isTile set. When CaseUnitHit is set it uses the hit sound, smoke and hit blast sprite,
	/// plus a short shake if the shot also finished the unit; otherwise it uses the grass effect
	/// and the plain mark. Effects sit at local z -7 on the tile, and the tile is released last.
	/// </summary>
	public void exploseAndBlastMark()
	{
		GameObject expGO;
		Sprite blastSprite;
		if (CaseUnitHit) {
			soundManager.Instance.playFXSound(soundManager.Instance.exphit);
			expGO = Instantiate(explosion_smoke);
			blastSprite=caseBlastMarkHit;
			
			//smoke
			GameObject smokeGO = Instantiate(smokeHit);
			smokeGO.transform.parent = isTile.transform;
			smokeGO.transform.localPosition = new Vector3(0.1f, 0, -7);
			
			//cameraShake
			if (lastShotIsDestroyed) {
				StartCoroutine (cameraShake.Shake (.15f, .2f));
			}
		} else {
			soundManager.Instance.playFXSound(soundManager.Instance.expongrass);
			expGO = Instantiate(explosion_land);
			blastSprite=caseBlastMark;
		}
		
		expGO.transform.parent = isTile.transform;
		expGO.transform.localPosition = new Vector3(0.1f, 0, -7);
		isTile.GetComponent<SpriteRenderer>().sprite = blastSprite;
		ReleaseTile(isTile);
	}
	
	/// <summary>
	/// Adds the large effect and the hit sound on the tile without touching any game state.
	/// </summary>
	public void BigExplosion (GameObject tile) {
		soundManager.Instance.playFXSound(soundManager.Instance.exphit);
		GameObject expGO = Instantiate(BigExplosion_land);
		expGO.transform.parent = tile.transform;
		expGO.transform.localPosition = new Vector3(0.1f, 0, -7);
	}
	
	/// <summary>
	/// After one second it shows the unit and all its child renderers, then paints the matching
	/// radar icon red. Names ending in _2d use the enemy radar fields and names ending in _1d use
	/// the player's; any other name only reveals the unit.
	/// </summary>
	protected IEnumerator showDestroyedUnit(GameObject Unit)
	{
		yield return new WaitForSeconds(1);
		Unit.GetComponent<Renderer>().enabled = true;
		Renderer[] renderers = Unit.GetComponentsInChildren<Renderer>();
		foreach (Renderer ren in renderers){
			ren.enabled = true;
		}
		
		if (Unit.name=="VBL_2d")
		{
			uneCase.GetComponent<SpriteRenderer>().color= Color.red;
		}
		if (Unit.name=="VTB_2d")
		{
			deuxCases1.GetComponent<SpriteRenderer>().color= Color.red;
		}
		if (Unit.name=="TRUCK_2d")
		{
			deuxCases2.GetComponent<SpriteRenderer>().color= Color.red;
        }
        if (Unit.name == "TANK_2d")
        {
			troisCases1.GetComponent<SpriteRenderer>().color= Color.red;
        }
        if (Unit.name == "RL_2d")
        {
			troisCases2.GetComponent<SpriteRenderer>().color= Color.red;
        }
        if (Unit.name == "CANNON_2d")
        {
			cinqCases.GetComponent<SpriteRenderer>().color= Color.red;
        }
        
        if (Unit.name=="VBL_1d")
		{
			uneCaseJ1.GetComponent<SpriteRenderer>().color= Color.red;
		}
		if (Unit.name=="VTB_1d")
		{
			deuxCases1J1.GetComponent<SpriteRenderer>().color= Color.red;
		}
		if (Unit.name=="TRUCK_1d")
		{
			deuxCases2J1.GetComponent<SpriteRenderer>().color= Color.red;
        }
        if (Unit.name == "TANK_1d")
        {
			troisCases1J1.GetComponent<SpriteRenderer>().color= Color.red;
        }
        if (Unit.name == "RL_1d")
        {
			troisCases2J1.GetComponent<SpriteRenderer>().color= Color.red;
        }
        if (Unit.name == "CANNON_1d")
        {
			cinqCasesJ1.GetComponent<SpriteRenderer>().color= Color.red;
        }
	}

    /////////////////////CAMERA///////////////
    public void moveCam()
    {
        // Ignored while a glide is running. Player two's turn aims at the board at the origin, and
        // player one's aims at (21, 12), where Plateaux put player two's tiles. moveCamera then
        // ticks every 0.05 s from 0.2 s, and stopCam ends the glide at 2.6 s, after about 48
        // ticks.
        if(!camMoving)
        {
            movingCamIncremt = 0;
        if (playerTurn == playerTurnEnum.playerTwo)
        {
            targetPosition = new Vector3(0, 0, -10);
            camPositionMoved = false;
        }
        else
        {
            targetPosition = new Vector3(21, 12, -10);
            camPositionMoved = true;
        }
        InvokeRepeating("moveCamera", 0.2f, 0.05f);
        StartCoroutine(stopCam());
        }
        
    }
    
    /// <summary>
    /// One SmoothDamp step toward targetPosition. camMoving is set here at the first tick, not in
    /// moveCam.
    /// </summary>
    private void moveCamera()
    {
        camMoving = true;
        _mainCamera.transform.position = Vector3.SmoothDamp(_mainCamera.transform.position, targetPosition, ref velocity, smoothTime);
        movingCamIncremt++;
    }
    /// <summary>
    /// Cancels the repeat and allows the next moveCam to start a glide.
    /// </summary>
    public IEnumerator stopCam()
    {
        yield return new WaitForSeconds(2.6f);
        CancelInvoke("moveCamera");
        camMoving = false;
    
    }

	////////////// Attack /////////////////:
	public virtual void AttackCase(GameObject tile)
	{
		
	}
	
	/// <summary>
	/// Empty here; playCard0 and playCard4 call it after raising the shot budget.
	/// </summary>
	public virtual void internAttackCase(GameObject tile)
	{

	}
	
	/// <summary>
	/// Empty here; it is called after a kill, at the last target of a card and after the reveal
	/// cards.
	/// </summary>
	public virtual void checkUnitState(){
		
	}
	
	/// <summary>
	/// Resolves one shot on tile. A fresh tile is marked attacked and counted as a shot. A hit on
	/// an occupied tile adds one to the unit's hit count, and reaching its cell count destroys it,
	/// so a three-cell unit falls on its third hit. The effect then comes from a fired shell when
	/// shellFire is set, or at once from exploseAndBlastMark. An already attacked tile costs no
	/// shot and is only released. With lastCard set, checkUnitState runs at the end.
	/// </summary>
	public void cardAttackCase(GameObject tile, bool lastCard)
	{
		isTile= tile;
        abCase selectedTile = isTile.GetComponent<abCase>();
        if (!selectedTile.Attacked)
        {
            selectedTile.Attacked = true;


            if (selectedTile.Occupied == true)
            {
                //L'UNITE EST TOUCHEE
                //MARQUER QUE L'UNITE EST TOUCHEE SUR LA CASE
                
                CaseUnitHit = true;

                if (selectedTile.OccupiedBy != string.Empty)
                {
					lastShotIsDestroyed = false;
                    GameObject Unit = GameObject.Find(selectedTile.OccupiedBy);
                    abUnits data = Unit.GetComponent<abUnits>();
                    // Machine turns pass the hit to IaPlayer by tile index. plateauTilesKeys holds
                    // only player one's tiles, so this branch needs a tile from that board.
                    if (playerTurn == playerTurnEnum.playerTwo && oppoPlayerType == oppoPlayerTypeEnum.machine)
                    {
                        lastShotIsHit = true;
                        IaPlayer.Instance.unitHit = data;
                        IaPlayer.Instance.IaLastHitList[data] = data;
                        IaPlayer.Instance.usedTiles.Add(plateauTilesKeys[isTile.name]);
                        IaPlayer.Instance.lastShotHitInt = plateauTilesKeys[isTile.name];
                    }


                    data.nombreDeCasesHit += 1;
                    if (data.nombreDeCasesHit >= data.nombreDeCasesOcupees)
                    {
                        data.IsDestroyed = true;
                        lastShotIsDestroyed = true;

                        // A kill on a machine turn, or any other player two turn, lowers
                        // totalP2UnitsLeft; a kill on player one's turn lowers totalP1UnitsLeft
                        // and raises nbrDestroyedUnit.
                        if (playerTurn == playerTurnEnum.playerTwo && oppoPlayerType == oppoPlayerTypeEnum.machine)
                        {
                            IaPlayer.Instance.resetDestroyedUnits(data);
                            totalP2UnitsLeft -= 1;
                        }
                        else if (playerTurn == playerTurnEnum.playerOne)
                        {
                            nbrDestroyedUnit += 1;
                            totalP1UnitsLeft -= 1;
                        }
                        else
                        {
                            totalP2UnitsLeft -= 1;
                        }
                        StartCoroutine(showDestroyedUnit(Unit));
						checkUnitState();
                    }
                    
                }

            }

            else
            {
                lastShotIsDestroyed = false;
                // lastShotIsHit is written here only when it is already false, so a miss leaves it
                // unchanged.
                if (playerTurn == playerTurnEnum.playerTwo && lastShotIsHit != true)
                {
                    lastShotIsHit = false;
                    
                }
                
            }
            nombreDeCoupsJoues += 1;
            if (shellFire == true)
            {
                GameObject go = Instantiate(obus);
                // The shell starts from depart_j1 while the camera faces player two's board, and
                // from depart_j2 otherwise.
                if (camPositionMoved == true)
                {
                    go.transform.parent = depart_j1.transform;
                }
                else
                {
                	go.transform.parent = depart_j2.transform;
                }
                go.transform.localPosition = new Vector3(0, 0, -7);
                
			}else{
                // Without a shell, the explosion and the release happen now, within this call.
                exploseAndBlastMark();
			}
        }
        else
		{
			ReleaseTile(isTile);
		}
		 
		if (lastCard) {
			//if all the dice in choosen zone are already attacked, could release the card
			checkUnitState();
        }
   }
   
   /// <summary>
   /// Creates a target marker on the tile, replacing any earlier entry for that tile in targetHit.
   /// It also resets the tile tint to white and, offline, hides the AI gear object.
   /// </summary>
   public void showTarget (GameObject tile) {
   		targetHit[tile] = Instantiate(target);
		targetHit[tile].transform.parent = tile.transform;
		targetHit[tile].transform.localPosition = new Vector3(0,0.11f, -7);
		SpriteRenderer sr = tile.GetComponent<SpriteRenderer>();
		sr.color=Color.white;
		if (!onlineGaming) {
			IaPlayer.Instance.gear.SetActive(false);
		}
   }
   ////////////// Defense cards responses ///////////////////
   public List<defResponseData> reponseDefense (int oppoDefCard, GameObject tile, int savedPlayedCardId, int randET) {
   		List<defResponseData> respList = new List<defResponseData>();
		if (oppoDefCard == 2) {
			//move unit
			List<abCase> emptyCasesList = new List<abCase>();
			Dictionary<string,abCase> spotedGrid = new Dictionary<string, abCase>();
			if (playerTurn == playerTurnEnum.playerOne) {
				spotedGrid= cellsListJ2;
			} else {
				spotedGrid= cellsListJ1;
			}
			foreach (KeyValuePair<string,abCase> cells in spotedGrid)
			{
				if (cells.Value.Occupied == false) {
					emptyCasesList.Add(cells.Value);
				}
			}
			
			int rand;
			if (onlineGaming) {
				rand= randET;
			} else {
				// The upper bound is exclusive, so the index stays inside emptyCasesList.
				rand= UnityEngine.Random.Range(0,emptyCasesList.Count);
			}
			GameObject tileRand= emptyCasesList[rand].gameObject;
			respList.Add(new defResponseData(tileRand,savedPlayedCardId,true));

		} else if (oppoDefCard == 10) {
			//jammer
			bool reCouvre = true;
			if (savedPlayedCardId >= 0){
				reCouvre=false;
			}
			soundManager.Instance.playFXSound(soundManager.Instance.jamm);
			respList.Add(new defResponseData(tile,-1,reCouvre));
			
		} else if (oppoDefCard == 14) {
			soundManager.Instance.playFXSound(soundManager.Instance.dome);
			respList.Add(new defResponseData(tile,-1,false));
		}
		return respList;
   }
   ///////////////// Cards managment ///////////////
   public void playCardJ1(int cardId) {
   		currentCardsUsed=cardId;
   		playedCardId=cardId;
   		
   		afficheCarteJ1 (cardId);
   		
   }
   /// <summary>
   /// Player two's plays are not recorded in currentCardsUsed, so RemoveCard never charges them.
   /// </summary>
   public void playCardJ2(int cardId) {
   		playedCardId=cardId;
   		afficheCarteJ2 (cardId);
   }
   
   /// <summary>
   /// Defense cards 2, 10 and 14 show on player one's button only during player two's turn, and any
   /// other card only during player one's turn; in every other case the button keeps its image.
   /// </summary>
   public void afficheCarteJ1(int cardId) {
   		  
		if (cardId == 2 || cardId == 10 || cardId == 14) {
			//si carte joueur décalée, affichage pour J2
			if (playerTurn == playerTurnEnum.playerTwo) {
				btCarteJ1Image.sprite = cartesManager.cardIdImages[cardId];
			}
		} else if (cardId != 2 && cardId != 10 && cardId != 14) {
			//si carte non décal6e, affichage pour J1
			if (playerTurn == playerTurnEnum.playerOne) {
				btCarteJ1Image.sprite = cartesManager.cardIdImages[cardId];
			}
		}
   }
   
   /// <summary>
   /// Mirror of afficheCarteJ1 for player two's button: defense cards show during player one's
   /// turn, and other cards during player two's.
   /// </summary>
   public void afficheCarteJ2(int cardId) {
   		
		if (cardId == 2 || cardId == 10 || cardId == 14) {
			//si carte joueur décalée, affichage pour J1
			if (playerTurn == playerTurnEnum.playerOne) {
				btCarteJ2Image.sprite = cartesManager.cardIdImages[cardId];
			}
			
		} else if (cardId != 2 && cardId != 10 && cardId != 14) {
			//si carte non décal6e, affichage pour J2
			if (playerTurn == playerTurnEnum.playerTwo) {
				btCarteJ2Image.sprite = cartesManager.cardIdImages[cardId];
			}
		}
   }
   
   /// <summary>
   /// Writes the count to the label and, below one card, disables every in-game card through
   /// cartesManager. Returns the count unchanged.
   /// </summary>
   public int getCardsLeft() {
        cardsLeftText.text=currentCardsLeft.ToString();
        if (currentCardsLeft<1) {
        	cartesManager.diableAllInGameCards();
        }
   		return currentCardsLeft;
   }

	/// <summary>
	/// Charges a card only if it is the one recorded by playCardJ1, then clears the record. After
	/// playCardJ1(5), RemoveCard(5) lowers the count by one; a second RemoveCard(5), or a
	/// RemoveCard(7), changes nothing.
	/// </summary>
	public void RemoveCard(int cardId)
	{
		if (currentCardsUsed != null && currentCardsUsed == cardId)
        {
			currentCardsUsed=null;
			currentCardsLeft -= 1;
        }
	}
	
	/// <summary>
	/// Clears shellFire, then routes the id. Ids 0, 1, 3 and 4 go to their own methods, 2, 10 and
	/// 14 go to playCardDefense, and the groups 5/7/13, 6/8, 9/11 and 12/15 go to shared methods.
	/// Any other id only clears shellFire.
	/// </summary>
	public void playedCardById (GameObject tile, int pCardId) {
		shellFire = false;
		switch (pCardId)
        {
			case 0:
                playCard0(tile);
				break;
            case 1:
                playCard1(tile);
                break;
            case 2:
                playCardDefense(tile, pCardId);
                break;
            case 3:
                playCard3(tile);
                break;
            case 4:
                playCard4(tile);
                break;
            case 10:
                playCardDefense(tile, pCardId);
                break;
            case 14:
                playCardDefense(tile, pCardId);
                break;
        }
        if (pCardId == 6 || pCardId == 8)
        {
            playCard68(tile, pCardId);

        }
        if (pCardId == 5 || pCardId == 7 || pCardId == 13)
        {
            playCard5713(tile, pCardId);

        }
        if (pCardId == 9 || pCardId == 11)
        {
            playCard911(pCardId);
        }
        if (pCardId == 12 || pCardId == 15)
        {
            playCard1215(tile, pCardId);
        }
        
	} 

	/// <summary>
	/// Stores the card as the current player's defense, marks that player as defending and clears
	/// playedCardId, then fires one shell at the tile as the card's last shot.
	/// </summary>
	public void playCardDefense(GameObject tile,int cId) {
		shellFire = true;
		if (playerTurn == playerTurnEnum.playerOne) {
			P1oppoDefenseCard=cId;
		} else {
			P2oppoDefenseCard=cId;
		}
		playerOnDefense=playerTurn;
		playedCardId=-1;
		
		soundManager.Instance.playFXSound(soundManager.Instance.expfire);
		// The marker must exist before cardAttackCase runs, because ReleaseTile releases only
		// tiles that have one.
		showTarget(tile);
		cardAttackCase(tile, true);
	}

    /// <summary>
    /// Grants one extra shot this turn and passes the tile to internAttackCase with shells on.
    /// </summary>
    public void playCard0(GameObject tile)
    {
        //tirMulti
        cardAutoPlayin = true;
        shellFire = true;
        nombreDeCoups += 1;
        playedCardId = -1;
        treatingAttack = false;
        
    	internAttackCase(tile);
    }

    /// <summary>
    /// Like playCard0, but grants two extra shots.
    /// </summary>
    public void playCard4(GameObject tile)
    {
        //tirBarrage
        cardAutoPlayin = true;
        shellFire = true;
        nombreDeCoups += 2;
        playedCardId = -1;
        treatingAttack = false;
    	internAttackCase(tile);
    }

    /// <summary>
    /// Sets a three-shot budget and fires one shell per call. The test runs before cardAttackCase
    /// counts the shot: calls made with 0 or 1 shots already fired keep the card active. The call
    /// made with 2 fired shoots the third shell, restores the budget to 1 and clears playedCardId.
    /// </summary>
    public void playCard1(GameObject tile)
    {
        //Tir Svelte
        cardAutoPlayin = true;
        shellFire = true;
        nombreDeCoups = 3;
        // The marker is placed first so the release at the end of the shot finds it.
        showTarget(tile);
        treatingAttack = false;
        if (nombreDeCoupsJoues < (nombreDeCoups - 1))
        {
            cardAttackCase(tile, false);
            gameState = gameStateEnum.Playing;
        }
        else
        {
            cardAttackCase(tile, false);
            gameState = gameStateEnum.Playing;
            nombreDeCoups = 1;
            playedCardId = -1;
        }
    }

    /// <summary>
    /// Places the drone over the tile and records the tile plus its neighbours above, below, left
    /// and right, within the board, in caseStr for uncoverUnitsInTiles; it fires nothing. From K1Q9
    /// the neighbours at row 0 and column 10 are dropped, leaving K1Q9, K2Q9 and K1Q8.
    /// </summary>
    public void playCard3(GameObject tile)
    {
        //Rapport Drone
        cardAutoPlayin = true;
        showTarget(tile);
        playedCardGO = card3;
        Vector2 pos = tile.transform.position;
        float offsetX = pos.x - 20;
        float offsetY = pos.y - 8;
        // Reads one character each for the row letter, row, column letter and column, so the row
        // and the column must be 1 to 9.
        string tileRowChar = tile.name.Substring(0, 1);
        int tileRow = int.Parse(tile.name.Substring(1, 1));
        string tileColChar = tile.name.Substring(2, 1);
        int tileCol = int.Parse(tile.name.Substring(3, 1));
        cardTile = new List<GameObject>();
        cardTile.Add(GameObject.Find(tile.name));
        sharedData.cardTile = cardTile[0];

        caseStr = new List<string>();
        caseStr.Add(tile.name);
        if (tileRow + 1 < 10)
        {
            string tempRow = (tileRow + 1).ToString();
            caseStr.Add(tileRowChar + tempRow + tileColChar + tileCol.ToString());
        }
        if (tileRow - 1 > 0)
        {
            string tempRow = (tileRow - 1).ToString();
            caseStr.Add(tileRowChar + tempRow + tileColChar + tileCol.ToString());
        }
        if (tileCol - 1 > 0)
        {
            string tempCol = (tileCol - 1).ToString();
            caseStr.Add(tileRowChar + tileRow.ToString() + tileColChar + tempCol);
        }
        if (tileCol + 1 < 10)
        {
            string tempCol = (tileCol + 1).ToString();
            caseStr.Add(tileRowChar + tileRow.ToString() + tileColChar + tempCol);
        }
        // The drone is placed 20 left of and 8 below the tile.
        playedCardGO.transform.position = new Vector3(offsetX, offsetY, -6);
        playedCardGO.SetActive(true);
        soundManager.Instance.playFXSound(soundManager.Instance.dronehum);
        playedCardId = -1;
    }
    
    /// <summary>
    /// Completes the drone card from caseStr. It hides the marker on the first, central tile and
    /// gives each listed tile its uncovered sprite, the hit variant if the tile was attacked. It
    /// also shows any unit standing on a listed tile, then counts one shot, clears the last-shot
    /// flags, calls checkUnitState and ends the card.
    /// </summary>
    public void uncoverUnitsInTiles () {
    	cardTile = new List<GameObject>();
    	// The central tile's marker comes from the showTarget call in playCard3, so that card must
    	// run before this.
    	targetHit[GameObject.Find(caseStr[0])].SetActive(false);
		for (int i = 0; i < caseStr.Count; i++){
			if (!string.IsNullOrEmpty(caseStr[i])) {
				GameObject tile = GameObject.Find(caseStr[i]);
				cardTile.Add(tile);
				
				abCase tileRef = tile.GetComponent<abCase>();
                if (tileRef.Attacked)
                {
                    tile.GetComponent<SpriteRenderer>().sprite = uncoveredTileHit;
                }
                else
                {
                    tile.GetComponent<SpriteRenderer>().sprite = uncoveredTile;
                }
                if (tileRef.Occupied)
                {
                    GameObject Unit = GameObject.Find(tileRef.OccupiedBy);
                    Renderer[] renderers = Unit.GetComponentsInChildren<Renderer>();
                    foreach (Renderer item in renderers)
                    {
                        item.enabled = true;
                    }
                }
            }
        }
        lastShotIsDestroyed = false;
        lastShotIsHit = false;
        nombreDeCoupsJoues += 1;
        checkUnitState();
        cardAutoPlayin = false;
        treatingAttack = false;
    }
    
    /// <summary>
    /// Collects the opponent's units that have no hit yet, then shows the card animation and
    /// reveals one unit (card 6) or two (card 8) through uncoverUnits. Card 6's animation sits at
    /// the tile offset by (-20, -8); card 8's sits at a fixed spot for each side.
    /// </summary>
    public void playCard68(GameObject tile, int cId)
    {
		cardAutoPlayin = true;
		randUnitSelect = new List<GameObject>();
        List<GameObject> unitList = new List<GameObject>();
        if (playerTurn == playerTurnEnum.playerOne) { unitList = AiGameUnitsList; } else { unitList = gameUnitsList; }
        foreach (GameObject unit in unitList)
        {
            abUnits data = unit.GetComponent<abUnits>();
            if (data.nombreDeCasesHit < 1)
            {
                randUnitSelect.Add(unit);
            }
        }
		
		if (cId == 6) {
			playedCardGO = card6;
			Vector2 pos = tile.transform.position;
            float offsetX = pos.x - 20;
            float offsetY = pos.y - 8;
			playedCardGO.transform.position = new Vector3(offsetX, offsetY, -6);
			playedCardGO.SetActive(true);
			soundManager.Instance.playFXSound(soundManager.Instance.dronehum);
            StartCoroutine(uncoverUnits(1));
        } else if(cId == 8) {
			//spotUnitGrid
			playedCardGO = card8;
			if (playerTurn == playerTurnEnum.playerTwo) {
				playedCardGO.transform.position = new Vector3(-11, -6, -6);
			} else {
				playedCardGO.transform.position = new Vector3(14, 9, -6);
			}
            StartCoroutine(uncoverUnits(2));
			playedCardGO.SetActive(true);
        }
		playedCardId=-1;
    }
    
    /// <summary>
    /// After 1.25 s, reveals up to tours units from randUnitSelect at the pre-drawn indices and
    /// removes them from the candidates, then counts one shot and ends the card. Offline,
    /// preBakedRandom rebuilds randUnitSelect before the indices are read, falling back to damaged
    /// but live units when no unit is untouched.
    /// </summary>
    public IEnumerator uncoverUnits(int tours){
    	yield return new WaitForSeconds(1.25f);
        int[] prerandom= new int[3];
        
        if (onlineGaming) {
        	prerandom = netPrebakedRand;
        } else {
        	prerandom = preBakedRandom();
        }
        
        GameObject[] randUnit = new GameObject[2];
        // With tours 1, or only one candidate, randUnit[1] stays null, and the Remove below finds
        // nothing to remove for it.
        for (int i=0; i < Mathf.Min(tours,randUnitSelect.Count); i++) {
        	int rand= prerandom[i];
        	randUnit[i] = randUnitSelect[rand];
        	Renderer[] renderers = randUnit[i].GetComponentsInChildren<Renderer>();
        	foreach (Renderer rend in renderers){
        		rend.enabled = true;
        	}
        }
        
        foreach (GameObject unit in randUnit){
        	randUnitSelect.Remove(unit);
        }
        
        lastShotIsDestroyed = false;
        lastShotIsHit = false;
        nombreDeCoupsJoues += 1;
        checkUnitState();
        cardAutoPlayin = false;
        treatingAttack = false;
        ReleaseInofenssiveCardTile();
    }
    
    /// <summary>
    /// Targets the clicked row on the defending board: the first two name characters give the row,
    /// and the column letter is Q on player one's turn and C on player two's. Card 5 takes columns
    /// 7, 5 and 3, card 7 the odd columns from 9 to 1, and card 13 every column from 9 to 1. Only
    /// unattacked tiles become targets, and the shot budget equals their count: card 5 on row K4
    /// with K4Q5 already hit gives K4Q7 and K4Q3, two shots.
    /// </summary>
    public void playCard5713(GameObject tile, int cId)
    {
        //mokaCoula, tirSoutenu, tapis
        cardAutoPlayin = true;
        // Taking two characters as the row prefix needs a single-digit row.
        string tileRowChar = tile.name.Substring(0, 2);
        Vector2 pos = tile.transform.position;

        // The planes start 20 right of and 4 below the tile.
        float offsetX = pos.x + 20;
        float offsetY = pos.y - 4;
        caseStr = new List<string>();
        string tempCol = "Q";
        if (playerTurn == playerTurnEnum.playerTwo)
        {
            tempCol = "C";
        }
        if (cId == 5)
        {
            playedCardGO = card5;
            caseStr.Add(tileRowChar + tempCol + "7");
            caseStr.Add(tileRowChar + tempCol + "5");
            caseStr.Add(tileRowChar + tempCol + "3");
        }
        if (cId == 7)
        {
            playedCardGO = card7;
            caseStr.Add(tileRowChar + tempCol + "9");
            caseStr.Add(tileRowChar + tempCol + "7");
            caseStr.Add(tileRowChar + tempCol + "5");
            caseStr.Add(tileRowChar + tempCol + "3");
            caseStr.Add(tileRowChar + tempCol + "1");
        }
        if (cId == 13)
        {
            playedCardGO = card13;
            caseStr.Add(tileRowChar + tempCol + "9");
            caseStr.Add(tileRowChar + tempCol + "8");
            caseStr.Add(tileRowChar + tempCol + "7");
            caseStr.Add(tileRowChar + tempCol + "6");
            caseStr.Add(tileRowChar + tempCol + "5");
            caseStr.Add(tileRowChar + tempCol + "4");
            caseStr.Add(tileRowChar + tempCol + "3");
            caseStr.Add(tileRowChar + tempCol + "2");
            caseStr.Add(tileRowChar + tempCol + "1");
        }
        playedCardGO.transform.position = new Vector3(offsetX, offsetY, -6);
        playedCardGO.SetActive(true);
        soundManager.Instance.playFXSound(soundManager.Instance.planes);
        nombreDeCoups = 0;
        GameObject tileComp;
        int tt = 0;
        cardTile = new List<GameObject>();
        // The targets keep descending column order. Plateaux gives x = column - row plus the board
        // offset, so along one row the first target has the largest x.
        for (int i = 0; i < caseStr.Count; i++)
        {
            if (!string.IsNullOrEmpty(caseStr[i]))
            {
                tileComp = GameObject.Find(caseStr[i]);
                abCase tileRef = tileComp.GetComponent<abCase>();
                if (!tileRef.Attacked)
                {
                    cardTile.Add(tileComp);
                    nombreDeCoups += 1;
                    showTarget(cardTile[tt]);
                    tt += 1;
                }
            }
        }
        
        // The strike advances every 0.1 s. Each tick fires on the tiles the card object has
        // already passed. The repeat is cancelled by ASshot once the last tile is shot, or at the
        // first tick when no tile is left to shoot.
        base.InvokeRepeating("launchAirStrike", 0.2f, 0.1f);
        playedCardId = -1;
    }
    
    /// <summary>
    /// Each tick compares the card object's x with every listed target, and targets at or right of
    /// it are shot through ASshot. lastCard turns true at the final entry, or at an entry followed
    /// by a null, and stays true for later entries in the same tick. Tiles shot on earlier ticks
    /// pass through the already-attacked branch of cardAttackCase, which only releases them.
    /// </summary>
    private void launchAirStrike () {
		//check the direction of the card missile
		bool lastCard=false;
		playedCardPos = playedCardGO.transform.position;
		if (cardTile.Count == 0)
		{
			// Every targeted square was shot already: the card ends with no shot.
			CancelInvoke("launchAirStrike");
			cardAutoPlayin = false;
			ReleaseInofenssiveCardTile();
			checkUnitState();
		}
        for (int i = 0; i < cardTile.Count; i++)
        {
            if (cardTile[i] != null)
            {
                //missile is not on the tile yet
                if (playedCardPos.x <= cardTile[i].transform.position.x)
                {
                	if ((i+1) >= cardTile.Count || cardTile[i+1]==null) {
                		lastCard=true;
                	}
                    ASshot(cardTile[i], lastCard);
                }
            }
        }
    }
    
    /// <summary>
    /// Both cards use the card12 object, which starts 30 above the tile. Card 12 targets the tile
    /// and its four orthogonal neighbours; card 15 adds the four diagonals for a 3 by 3 block.
    /// Board edges trim the set: card 15 on R1C1 gives R1C1, R2C1, R1C2 and R2C2. Unattacked
    /// targets set the shot budget and get markers.
    /// </summary>
    public void playCard1215(GameObject tile, int cId)
    {
    	//RL_Volley, Admendement Bombardement
        cardAutoPlayin = true;
		string tileRowChar = tile.name.Substring(0, 1);
        int tileRow = int.Parse(tile.name.Substring(1, 1));
        string tileColChar = tile.name.Substring(2, 1);
        int tileCol = int.Parse(tile.name.Substring(3, 1));
        Vector2 pos = tile.transform.position;

        float offsetX = pos.x + 2;
        float offsetY = pos.y + 30;
        playedCardGO = card12;
        caseStr = new List<string>();
        if (cId==12) {
        	//RL_Volley
			caseStr.Add (tile.name);
			if (tileRow+1 < 10) {
                string tempRow = (tileRow + 1).ToString();
                caseStr.Add(tileRowChar + tempRow + tileColChar + tileCol.ToString());
            }
            if (tileRow-1 > 0) {
                string tempRow = (tileRow - 1).ToString();
                caseStr.Add(tileRowChar + tempRow + tileColChar + tileCol.ToString());
            }
            if (tileCol-1 >0) {
                string tempCol = (tileCol - 1).ToString();
                caseStr.Add(tileRowChar + tileRow.ToString() + tileColChar + tempCol);
            }
            if (tileCol+1 < 10) {
                string tempCol = (tileCol + 1).ToString();
                caseStr.Add(tileRowChar + tileRow.ToString() + tileColChar + tempCol);
            }
        }
		if (cId == 15)
        {
            //Admendement Bombardement
            caseStr.Add(tile.name);
            if (tileRow + 1 < 10)
            {
                string tempRow = (tileRow + 1).ToString();
                caseStr.Add(tileRowChar + tempRow + tileColChar + tileCol.ToString());
            }
            if (tileRow - 1 > 0)
            {
                string tempRow = (tileRow - 1).ToString();
                caseStr.Add(tileRowChar + tempRow + tileColChar + tileCol.ToString());
            }
            if (tileCol - 1 > 0)
            {
                string tempCol = (tileCol - 1).ToString();
                caseStr.Add(tileRowChar + tileRow.ToString() + tileColChar + tempCol);
            }
            if (tileCol + 1 < 10)
            {
                string tempCol = (tileCol + 1).ToString();
                caseStr.Add(tileRowChar + tileRow.ToString() + tileColChar + tempCol);
            }
            if (tileRow + 1 < 10 && tileCol + 1 < 10)
            {
                string tempRow = (tileRow + 1).ToString();
                string tempCol = (tileCol + 1).ToString();
                caseStr.Add(tileRowChar + tempRow + tileColChar + tempCol);
            }
            if (tileRow - 1 > 0 && tileCol + 1 < 10)
            {
                string tempRow = (tileRow - 1).ToString();
                string tempCol = (tileCol + 1).ToString();
                caseStr.Add(tileRowChar + tempRow + tileColChar + tempCol);
            }
            if (tileRow - 1 > 0 && tileCol - 1 > 0)
            {
                string tempRow = (tileRow - 1).ToString();
                string tempCol = (tileCol - 1).ToString();
                caseStr.Add(tileRowChar + tempRow + tileColChar + tempCol);
            }
            if (tileRow + 1 < 10 && tileCol - 1 > 0)
            {
                string tempRow = (tileRow + 1).ToString();
                string tempCol = (tileCol - 1).ToString();
                caseStr.Add(tileRowChar + tempRow + tileColChar + tempCol);
            }
        }
        nombreDeCoups = 0;
        GameObject tileComp;
        int tt = 0;
        cardTile = new List<GameObject>();
        for (int i = 0; i < caseStr.Count; i++)
        {
            if (!string.IsNullOrEmpty(caseStr[i]))
            {
                tileComp = GameObject.Find(caseStr[i]);
                abCase tileRef = tileComp.GetComponent<abCase>();
                if (!tileRef.Attacked)
                {
                    cardTile.Add(tileComp);
                    nombreDeCoups += 1;
                    showTarget(cardTile[tt]);
                    tt += 1;
                }
            }
        }
        // With no unattacked tile, cardTile is empty and dropBomb ends the card with no shot.
        sharedData.cardTile = cardTile.Count > 0 ? cardTile[0] : tile;
        playedCardGO.transform.position = new Vector3(offsetX, offsetY, -6);
        playedCardGO.SetActive(true);
        soundManager.Instance.playFXSound(soundManager.Instance.bombWistle);
        Invoke("dropBomb", 2f); // the shots fall once the object has had time to arrive

        playedCardId = -1;
    }

    /// <summary>
    /// Fires every listed target in one call. Only the final entry, or an entry followed by a null,
    /// carries lastCard, and that ASshot cancels any pending dropBomb or launchAirStrike. An empty
    /// list ends the card with no shot.
    /// </summary>
    public void dropBomb()
    {
		bool lastCard=false;
		if (cardTile.Count == 0)
		{
			cardAutoPlayin = false;
			ReleaseInofenssiveCardTile();
			checkUnitState();
		}
        for (int i = 0; i < cardTile.Count; i++)
        {
            if (cardTile[i] != null)
            {
				if ((i+1) >= cardTile.Count || cardTile[i+1]==null) {
					lastCard=true;
				}
                ASshot(cardTile[i], lastCard);
            }
        }
    }
    
    /// <summary>
    /// Picks one opponent unit at the pre-drawn index, preferring units with no hit and otherwise
    /// any not yet destroyed. Card 9 aims one shot at the unit's central cell. Card 11 aims one
    /// shot at every cell the unit covers, up to five, without skipping attacked cells;
    /// cardAttackCase releases those without charging a shot. The missile object starts at a fixed
    /// point for each side.
    /// </summary>
    public void playCard911(int cId)
    {
        //cible, missile
        cardAutoPlayin = true;
        playedCardGO = card9;
        randUnitSelect = new List<GameObject>();
        List<GameObject> unitList = new List<GameObject>();
        int rand = 0;
        if (playerTurn == playerTurnEnum.playerOne) { unitList = AiGameUnitsList; } else { unitList = gameUnitsList;}
        // The index is drawn before the candidate list below is built. Offline, preBakedRandom
        // draws it from a list built with the same two-step filter and unit order.
        if (onlineGaming) {
        	rand = netPrebakedRand[0];
        } else {
        	rand = preBakedRandom()[0];
        }
        foreach (GameObject unit in unitList)
        {
            abUnits data = unit.GetComponent<abUnits>();
            if (data.nombreDeCasesHit<1)
            {
                randUnitSelect.Add(unit);
            }
        }
        if (randUnitSelect.Count < 1) {
            foreach (GameObject unit in unitList) {
                abUnits data = unit.GetComponent<abUnits>();
                if (data.nombreDeCasesHit < data.nombreDeCasesOcupees){
                    randUnitSelect.Add(unit);
                }
            }
        }
        GameObject randUnit = randUnitSelect[rand];
        abUnits bb = randUnit.GetComponent<abUnits>();
        string postionUnitDefault = bb.unitCasePostion;
        caseStr = new List<string>();
        cardTile = new List<GameObject>();
        if (cId == 9)
        {
            //Cible
            nombreDeCoups = 1;
            caseStr.Add (postionUnitDefault);
            cardTile.Add(GameObject.Find(postionUnitDefault));
            sharedData.cardTile = cardTile[0];
            showTarget(cardTile[0]);
        }
        if (cId == 11)
        {
            //Missile
            nombreDeCoups = 0;
            caseStr.Add(postionUnitDefault);
            if (!string.IsNullOrEmpty(bb.unitCasePosAvant)){
                caseStr.Add(bb.unitCasePosAvant);
            }
            if (!string.IsNullOrEmpty(bb.unitCasePosApres)){
                caseStr.Add(bb.unitCasePosApres);
            }
            if (!string.IsNullOrEmpty(bb.unitCasePosAvantGa)){
                caseStr.Add(bb.unitCasePosAvantGa);
            }
            if (!string.IsNullOrEmpty(bb.unitCasePosAvantDr)){
                caseStr.Add(bb.unitCasePosAvantDr);
            }
            for (int i=0; i < caseStr.Count; i++)
            {
                cardTile.Add(GameObject.Find(caseStr[i]));
                showTarget(cardTile[i]);
                nombreDeCoups += 1;
            }
            sharedData.cardTile=cardTile[0];
        }
        if (playerTurn == playerTurnEnum.playerOne){
            playedCardGO.transform.position = new Vector3(-20, -7, -6);
        }else{
            playedCardGO.transform.position = new Vector3(38, 12, -6);
        }
        playedCardGO.GetComponent<Renderer>().enabled = true;
        playedCardGO.SetActive(true);
        soundManager.Instance.playFXSound(soundManager.Instance.missilehum);
        Invoke("dropBomb", 2f); // the shots fall once the object has had time to arrive
        playedCardId = -1;
    }
	
	/// <summary>
	/// Draws the random values for the reveal and targeting cards into one array. Slots 0 and 1
	/// hold two different indices into the candidate units, and slot 2 holds an index into the
	/// defending board's empty cells. The method also replaces randUnitSelect with the candidates:
	/// units with no hit or, if there are none, units not yet destroyed. Only the online path picks
	/// a board, so offline the cell pool is empty and slot 2 is Range(0, 0), which is 0.
	/// </summary>
	public int[] preBakedRandom() {
		randUnitSelect= new List<GameObject>();
        List<GameObject> unitList= new List<GameObject>();
        List<abCase> emptyCasesList= new List<abCase>();
        Dictionary<string, abCase> spotedGrid = new Dictionary<string, abCase>();
        if (onlineGaming) {
        	if (playerTurn == playerTurnEnum.playerOne) { 
        		unitList = AiGameUnitsList; spotedGrid= cellsListJ2; 
        	} else if (playerTurn == playerTurnEnum.playerTwo) {
        		unitList = gameUnitsList; spotedGrid= cellsListJ1;
        	}
        } else {
        	if (playerTurn == playerTurnEnum.playerOne) { 
        		unitList = AiGameUnitsList; 
        	} else { 
        		unitList = gameUnitsList;
        	}
        }
        
        foreach (GameObject unit in unitList)
        {
            abUnits data = unit.GetComponent<abUnits>();
            if (data.nombreDeCasesHit<1)
            {
                randUnitSelect.Add(unit);
            }
        }
        if (randUnitSelect.Count < 1) {
            foreach (GameObject unit in unitList) {
                abUnits data = unit.GetComponent<abUnits>();
                if (data.nombreDeCasesHit < data.nombreDeCasesOcupees){
                    randUnitSelect.Add(unit);
                }
            }
        }
        
        int[] prerandom= new int[3];
        int oldRand=-1;
        // A draw equal to the previous one steps i back and draws again. With four candidates,
        // draws of 2, 2 and 0 fill the slots with 2 and 0; with one candidate only slot 0 is
        // drawn, and slot 1 stays 0.
        for (int i=0; i < Mathf.Min(2,randUnitSelect.Count);i++) {
        	int rand= UnityEngine.Random.Range(0,randUnitSelect.Count);
        	if (rand != oldRand){
        		prerandom[i]=rand;
        	}else{
        		i--;
        	}
        	oldRand=prerandom[i];
        }
        
		foreach (KeyValuePair<string,abCase> cells in spotedGrid)
		{
			if (cells.Value.Occupied == false) {
				emptyCasesList.Add(cells.Value);
			}
		}
			
		prerandom[2]=UnityEngine.Random.Range(0,emptyCasesList.Count);
		
        return prerandom;
	}
	
    /// <summary>
    /// Shoots one card target with the auto-play flag raised. On the last target it cancels both
    /// pending strike methods and lowers the flag, after cardAttackCase has already run
    /// checkUnitState.
    /// </summary>
    public void ASshot(GameObject newTile, bool lastCard)
    {
        cardAutoPlayin = true;
        cardAttackCase(newTile, lastCard);
        if (lastCard)
        {
        	CancelInvoke("launchAirStrike");
        	CancelInvoke ("dropBomb");
            cardAutoPlayin = false;
        }
    }
}
