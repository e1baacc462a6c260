using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Computer opponent on the 9x9 grid. Cells are numbered row * 9 + col (0..80), and usedTiles holds
/// every number already chosen, so a cell is never picked twice.
/// </summary>
public class IaPlayer : MonoBehaviour
{

	// -- singleton a assigner avec le script
	public static IaPlayer Instance {
		get;
		private set;
	}

    /// <summary>
    /// Keyed by unit. While it is non-empty, the hard level routes every shot through HardIA and
    /// the normal level follows up with searchForTile.
    /// </summary>
    public Dictionary<abUnits, abUnits> IaLastHitList = new Dictionary<abUnits, abUnits>();
	public int IaLevel;
	/// <summary>
	/// Cell numbers of hits on units not yet destroyed. The order is kept because testHorizontal
	/// and memeLigne compare neighbouring entries.
	/// </summary>
	public List<int> uniteToucheeEnCours = new List<int>();

	private string lastShot = string.Empty;
	/// <summary>
	/// [0] is the current shot and [1] the one before it. HardIA compares the pair against cannon
	/// cells to infer orientation.
	/// </summary>
	private string[] last2Shots = new string[2];

	public int lastShotHitInt;
	/// <summary>
	/// -1 means there is no hit to follow up. Any other value is the anchor cell used by
	/// searchForTile.
	/// </summary>
	private int lastSuccessHitInt = -1;
    public abUnits unitHit;
	public List<int> usedTiles = new List<int> ();
    public List<int> IaDeck1 = new List<int>();
	public List<int> IaDeck2 = new List<int> ();
    public List<int> IaDeck3 = new List<int> ();
    public List<int> IaDeck4 = new List<int>();
    public List<int> IaDeck = new List<int> ();
    public GameObject gear;

	private bool cannonUnit = false;
	private bool tankUnit = false;
	private bool vblUnit = false;
	private bool vtbUnit = false;
	private bool rlUnit = false;
	private bool truckUnit = false;
	private bool lastUnitWasCannon = false;
	/// <summary>
	/// Set while HardIA's fallback runs searchForTile, which may call HardIA again.
	/// </summary>
	private bool hardIASearching = false;
	/// <summary>
	/// Counts follow-up attempts on a remembered hit once it has left the active list. The normal
	/// level gives up after 7.
	/// </summary>
	private int lastSuccessHitPassCount = 0;
	private int nbrCases;

	private int caseApres;
	private int caseAvant;
	private int caseEnBas;
	private int caseEnHau;

	private int cas2Apres;
	private int cas2Avant;
	private int case2nBas;
	private int case2nHau;

	/// <summary>
	/// Called when a unit is destroyed. Rebuilds the active-hit list from the board and records the
	/// destroyed unit's type, which narrows later random searches.
	/// </summary>
	public void resetDestroyedUnits (abUnits data)
	{
		this.uniteToucheeEnCours.Clear();

		this.IaLastHitList.Remove (data);
		// The unit whose three hits lined up is gone, so the next one is searched as usual.
		this.lastUnitWasCannon = false;

		int j = 0;
		// Each board entry increments j once, so j reaches count after one pass. The while loop
		// therefore runs a single pass; on an empty board it does not run at all.
		int count = plateau.Instance.cellsListJ1.Count;

        abUnits unitsHit = null;

		// recherche si une des cases possede une unité et qu'elle còntient des touchés
		while (j < count) {
			foreach (KeyValuePair<string,abCase> item in plateau.Instance.cellsListJ1) {
				if (item.Value.Occupied && item.Value.Attacked) {
					var unit = GameObject.Find (item.Value.OccupiedBy);
					if (unit != null) {
						unitsHit = unit.GetComponent<abUnits> ();
						if (!unitsHit.IsDestroyed)
							uniteToucheeEnCours.Add (j);
					}
				}
				// j is the entry's position in enumeration order, not a parsed coordinate. It
				// matches the cell number only if cellsListJ1 enumerates row by row.
				j++;
			}
		}

		// -- memorisé le dernier type d'unité détruite
		switch (data.name) {
		case "CANNON_1d":
			this.cannonUnit = true;
			break;
		case "TANK_1d":
			this.tankUnit = true;
			break;
		case "VBL_1d":
			this.vblUnit = true;
			break;
		case "VTB_1d":
			this.vtbUnit = true;
			break;
		case "RL_1d":
			this.rlUnit = true;
			break;
		case "TRUCK_1d":
			this.truckUnit = true;
			break;
		}
	}

	// -----------------------------------------------
	void Awake ()
	{
		// A newer instance replaces the old one and destroys its GameObject, so Instance always
		// points to the latest opponent.
		if (Instance == null) {
			Instance = this;
		}
		else {
			DestroyImmediate (Instance.gameObject);
			Instance = this;
		}
	}

	void Start ()
	{
		IaLevel = PersistentManagerScript.Instance.IA_Level;

		if (plateau.Instance.playWithCards) {
			// Random.Range with int bounds excludes the upper bound, so deckPick is 0 or 1. Level
			// 2 chooses deck 1 or 2; any other level chooses deck 3 or 4.
			int deckPick = UnityEngine.Random.Range(0, 2);
			if (deckPick > 0) {
				this.IaDeck = (IaLevel == 2) ? this.IaDeck1 : this.IaDeck3;
			} else {
				this.IaDeck = (IaLevel == 2) ? IaDeck2 : IaDeck4;
			}
		}
	}

	// -----------------------------------------------
	public void playTurn ()
	{
		this.gear.SetActive (true);

		// Switching to Waiting before the delayed coroutine starts keeps playTurn from launching a
		// second shot during the 2.5 s wait.
		if (plateau.Instance.gameState == gameStateEnum.Playing) {

			// -- recupere le nbr de cases du quadrillage
			this.nbrCases = plateau.Instance.nbrCases;
			// -- change l'etat du jeu en attendant que l'Ia rejoue
			plateau.Instance.gameState = gameStateEnum.Waiting;

            // -- Choisi la première case a attaquer
			if (this.lastShot == string.Empty) {
				StartCoroutine (this.firstShot ());

			} // -- puis les suivantes
			else {
				StartCoroutine (this.otherShots ());
			}
        }
	}

	// -----------------------------------------------
	IEnumerator firstShot ()
	{
        yield return new WaitForSeconds (2.5f);

		/*****************************************/
		// Jouer une carte ou pas...

		int randChoice = UnityEngine.Random.Range (0, 2);

		// There is a 50% chance to play a card, and only when the deck is not empty.
		if (randChoice > 0 && this.IaDeck.Count > 0) {
			this.IaPlayCard ();
		}
		/*****************************************/

		this.lastShot = returnsRandomCase ();
		GameObject tile = GameObject.Find (this.lastShot);

        plateau.Instance.AttackCase (tile);
    }

	// -----------------------------------------------
	IEnumerator otherShots ()
	{
		yield return new WaitForSeconds (2.5f);

		// -- Choix de l'IA

		int randChoice = UnityEngine.Random.Range (0, 3);

		// -- IA facile
		// ----------------------------------------
		if (this.IaLevel == 0) {
            
            this.lastShot = returnsRandomCase ();
        }

        // -- IA difficile
        // ----------------------------------------
        else if (this.IaLevel >= 2) {

			// -- verifie si il reste des touchés
			if (this.IaLastHitList.Count > 0)
				this.lastShot = HardIA ();
            else {

				// Despite the name, this is the number of destroyed units. With 4 or more
				// destroyed, a card is forced when possible.
				int destroyedUnits = this.checkForAIUnitsDestroyed ();

				// joue une carte si il reste qu'une unité a toucher et peutJouerCarte booleen en true
				// joue une carte si la derniere case jouée par le joueur n'etait pas détruite
				// si il reste toujours des unités
				if (destroyedUnits >= 4 && this.IaDeck.Count > 0 && plateau.Instance.peutJouerCarte)
					this.lastShot = this.getCaseForCard ();
				else if (randChoice > 0 && !plateau.Instance.lastShotIsDestroyed && this.IaDeck.Count > 0 && plateau.Instance.peutJouerCarte) {
					this.lastShot = this.getCaseForCard ();
				}
				else {
					this.lastShot = returnsRandomCase ();
				}
			}
		}
		// -- IA normal
		// ----------------------------------------
		else {

			// -- verifie si il reste des touchés
			if (this.IaLastHitList.Count > 0) {
				// -- stoque le dernier touché courrant dans la liste des touchés en cours
				this.lastSuccessHitInt = this.lastShotHitInt;

				// -- Ajout du touché en cours dans la liste des touchés en cours S'il n'y est pas déja
				
				if (!uniteToucheeEnCours.Contains(this.lastSuccessHitInt)) {
					this.uniteToucheeEnCours.Add (this.lastSuccessHitInt);
				}


				
				// -- reinitalise le compteur pour passer une fois sur la regle lastSuccessHoct pour etre sur qu'elle soit bien executée avant de changer de regle
				// compteurReglePasse sert a memoriser le nbr de passage sur une certaine regle
				this.lastSuccessHitPassCount = 0;
				
				// -- cherche une nouvelle case suivant un pattern et en plus lie la valeur occupé par un tableau qui contient les cases utilisées
				this.lastShot = this.searchForTile ();

			} else {

				// -- Verifie si le touché precedant est valide
				int indexOfSuccessHit = this.uniteToucheeEnCours.Count;
				// The anchor is cleared after a kill, but it is set again just below whenever
				// active hits remain.
				if (plateau.Instance.lastShotIsDestroyed)
					this.lastSuccessHitInt = -1;

				if (indexOfSuccessHit > 0)
					this.lastSuccessHitInt = this.uniteToucheeEnCours [indexOfSuccessHit - 1];
				
				// -- Vérifier si en memoire le dernier touché valide (!= -1) n'a pas été uilisé plus de 7 fois
				// si le compteur n'atteint pas 7 il y a plus de chance que ce soit de nouveau un succés...
				if (this.lastSuccessHitInt != -1 && this.lastSuccessHitPassCount < 7) {
					// After 7 consecutive follow-ups around the same anchor, the code falls back
					// to a card or a random shot.
					this.lastSuccessHitPassCount++;

					this.lastShot = searchForTile ();

				} else {

					// verifie si il reste plus de 3 unités
					int destroyedUnits = this.checkForAIUnitsDestroyed ();

					// joue une carte si il reste qu'une unité a toucher et peutJouerCarte booleen en true
					// joue une carte si la derniere case jouée par le joueur n'etait pas détruite
					// si il reste toujours des unités
					if (destroyedUnits >= 4 && this.IaDeck.Count > 0 && plateau.Instance.peutJouerCarte)
						this.lastShot = this.getCaseForCard ();
					else if (randChoice > 0 && !plateau.Instance.lastShotIsDestroyed && this.IaDeck.Count > 0 && plateau.Instance.peutJouerCarte) {
						this.lastShot = this.getCaseForCard ();
					}
					else {
						this.lastShot = returnsRandomCase ();
					}

					// -- remet à null le compteur de passage sur la regle
					this.lastSuccessHitPassCount = 0;

					// -- remet a null la valeur du touché précedent
					this.lastSuccessHitInt = -1;
				}
			}

		}

        // last2Shots must be updated before AttackCase, because the result of this shot is judged
        // against the pair on the next turn.
        GameObject tile = GameObject.Find (this.lastShot);

		// -- garde les 2 derniers tirs pour la detection de l'orientation de l'unité
		this.last2Shots [1] = this.last2Shots [0];
		this.last2Shots [0] = this.lastShot;

        plateau.Instance.AttackCase (tile);

        soundManager.Instance.playFXSound(soundManager.Instance.expfire);
    }

	void IaPlayCard ()
	{
		// A random card is played from the deck and removed from it, so each card is used at most
		// once.
		int card = UnityEngine.Random.Range (0, IaDeck.Count);
		plateau.Instance.playCardJ2 (IaDeck[card]);
		IaDeck.RemoveAt (card);
	}

	/// <summary>
	/// Plays a random card, then returns a target cell chosen for that card.
	/// </summary>
	private string getCaseForCard ()
	{
		// piocher une carte
		int card = UnityEngine.Random.Range (0, IaDeck.Count);
		int cardId = IaDeck[card];
		plateau.Instance.playCardJ2 (IaDeck[card]);
		IaDeck.RemoveAt (card);

		string caseFind = "test";

		// liste de cases pour les cartes designant les lignes en entier
		List<string> caseLignes = new List<string> ();

		// variables permettant de tester les cases des lignes
		int j = 1;

		switch (cardId)
		{
		// carte 9 getCaseForCard
		case 5:

			// pose le point de départ de test (R1-C3)
			for (int i = 0; i < this.nbrCases; i++) {
				string rligne = ("R" + j + "C" + 3);
				string rligne2 = ("R" + j + "C" + 5);
				string rligne3 = ("R" + j + "C" + 7);

				abCase test = plateau.Instance.cellsListJ1 [rligne].GetComponent<abCase> ();
				abCase test2 = plateau.Instance.cellsListJ1 [rligne2].GetComponent<abCase> ();
				abCase test3 = plateau.Instance.cellsListJ1 [rligne3].GetComponent<abCase> ();

				// si la case R3 n'a pas été jouée et la case R7 non plus
				// ou alors la case R3 n'a pas été joué exclusif et la case R7 non plus...
				// on rajoute la ligne en entier dans le tableau de cases
				if ((!test.Attacked && !test2.Attacked) || (!test.Attacked && !test3.Attacked)) {
					caseLignes.Add (rligne);

				}
				// case 3 ou case 7 != null
				else if (!test2.Attacked && !test3.Attacked) {
					caseLignes.Add (rligne2);
				}

				j++;
			}

			// prends une ligne entière au hasard et on valide
			int rand1 = UnityEngine.Random.Range (0, caseLignes.Count);
			caseFind = caseLignes.Count > 0 ? caseLignes [rand1] : this.returnsRandomCase ();

			break;

		// carte 10 getCaseForCard
		case 7:

			// pose le point de départ de test (R1-C1)
			for (int i = 0; i < this.nbrCases; i++) {
				// With j=1 this builds R1C1, R1C3, R1C5, R1C7 and R1C9, the columns card 7 strikes.
				string rligne1 = ("R" + j + "C" + 1);
				string rligne2 = ("R" + j + "C" + 3);
				string rligne3 = ("R" + j + "C" + 5);
				string rligne4 = ("R" + j + "C" + 7);
				string rligne5 = ("R" + j + "C" + 9);

				abCase test1 = plateau.Instance.cellsListJ1 [rligne1].GetComponent<abCase> ();
				abCase test2 = plateau.Instance.cellsListJ1 [rligne2].GetComponent<abCase> ();
				abCase test3 = plateau.Instance.cellsListJ1 [rligne3].GetComponent<abCase> ();
				abCase test4 = plateau.Instance.cellsListJ1 [rligne4].GetComponent<abCase> ();
				abCase test5 = plateau.Instance.cellsListJ1 [rligne5].GetComponent<abCase> ();

				// si la case R1, R3 et R5 n'ont pas été jouée et la case R7 non plus
				// ou alors la case R1, R3 et R9 n'ont pas été joué...
				// on rajoute la ligne en entier dans le tableau de cases
				if (!test1.Attacked && !test2.Attacked && !test3.Attacked) {
					caseLignes.Add (rligne1);
				}
				else if (!test1.Attacked && !test2.Attacked && !test4.Attacked) {
					caseLignes.Add (rligne1);
				}
				else if (!test1.Attacked && !test2.Attacked && !test5.Attacked) {
					caseLignes.Add (rligne1);
				}
				else if (!test1.Attacked && !test3.Attacked && !test4.Attacked) {
					caseLignes.Add (rligne1);
				}
				else if (!test1.Attacked && !test3.Attacked && !test5.Attacked) {
					caseLignes.Add (rligne1);
				}
				else if (!test2.Attacked && !test3.Attacked && !test4.Attacked) {
					caseLignes.Add (rligne2);
				}
				else if (!test2.Attacked && !test3.Attacked && !test5.Attacked) {
					caseLignes.Add (rligne2);
				}
				else if (!test3.Attacked && !test4.Attacked && !test5.Attacked) {
					caseLignes.Add (rligne3);
				}
				j++;
			}

			// prends une ligne entière au hasard et on valide
			int rand2 = UnityEngine.Random.Range (0, caseLignes.Count);
			caseFind = caseLignes.Count > 0 ? caseLignes [rand2] : this.returnsRandomCase ();

			break;

		default:
			caseFind = this.returnsRandomCase ();
			break;
		}

		return caseFind;
	}

	/*********************************************/


	// -----------------------------------------------
	string returnsRandomCase ()
	{
		bool caseTesting = true;
		string caseFind = "R1C1";

		int index = 0;
		int randomUsedTile = 0;
		int nbrCasesMax = 0;
		int i = 2;

		List<int> freeUnitCases = new List<int> ();

		// The 3-cell scan runs while a cannon, tank or RL is still undestroyed. The 2-cell scan
		// applies once only VTB or truck remain.
		if (!this.cannonUnit || !this.tankUnit || !this.rlUnit) {
			i = 50;

			for (int row = 0; row < 9; row++) {
				for (int col = 0; col < 9; col++) {
					nbrCasesMax = ((row * 9) + col);

					// col > 1 keeps the run nbrCasesMax-2..nbrCasesMax inside one row. For
					// example, col 2 of row 1 gives cells 9, 10, 11.
					if (col > 1) {
						if (!usedTiles.Contains (nbrCasesMax) && !usedTiles.Contains (nbrCasesMax - 1) && !usedTiles.Contains (nbrCasesMax - 2)) {

							if (!freeUnitCases.Contains (nbrCasesMax - 2))
								freeUnitCases.Add (nbrCasesMax - 2);

							if (!freeUnitCases.Contains (nbrCasesMax - 1))
								freeUnitCases.Add (nbrCasesMax - 1);

							if (!freeUnitCases.Contains (nbrCasesMax))
								freeUnitCases.Add (nbrCasesMax);
						}

					}
				}
			}

			// r < 63 keeps r+18 at or below 80. r=62 checks 62, 71 and 80.
			for (int r = 0; r < 63; r++) {
				if (!usedTiles.Contains (r) && !usedTiles.Contains (r + 9) && !usedTiles.Contains (r + 18)) {

					if (!freeUnitCases.Contains (r + 18))
						freeUnitCases.Add (r + 18);

					if (!freeUnitCases.Contains (r + 9))
						freeUnitCases.Add (r + 9);

					if (!freeUnitCases.Contains (r))
						freeUnitCases.Add (r);
				}
			}
		} else if (!this.vtbUnit || !this.truckUnit) {
			i = 38;

			for (int row = 0; row < 9; row++) {
				for (int col = 0; col < 9; col++) {
					nbrCasesMax = ((row * 9) + col);

					if (col > 0) {
						if (!usedTiles.Contains (nbrCasesMax) && !usedTiles.Contains (nbrCasesMax - 1)) {

							if (!freeUnitCases.Contains (nbrCasesMax - 1))
								freeUnitCases.Add (nbrCasesMax - 1);

							if (!freeUnitCases.Contains (nbrCasesMax))
								freeUnitCases.Add (nbrCasesMax);
						}
					}
				}
			}

			for (int r = 0; r < 72; r++) {
				if (!usedTiles.Contains (r) && !usedTiles.Contains (r + 9)) {

					if (!freeUnitCases.Contains (r + 9))
						freeUnitCases.Add (r + 9);

					if (!freeUnitCases.Contains (r))
						freeUnitCases.Add (r);
				}
			}
		}

		// si il y a des cases touchables
		if (freeUnitCases.Count > 0 && freeUnitCases.Count < i) {
			// Every candidate comes from a triple of cells absent from usedTiles, so this loop
			// always finds one on the first draw.
			while (caseTesting) {

				// -- selectionne une case libre au hasard
				randomUsedTile = UnityEngine.Random.Range (0, freeUnitCases.Count);
				index = freeUnitCases [randomUsedTile];
				caseFind = plateau.Instance.plateauTiles [index];


				// -- verifier si la case n'a pas déja été utilisée au tirage
				if (!usedTiles.Contains (index)) {
					caseTesting = false;
				}
			}
		} else {

			int i2 = plateau.Instance.plateauTiles.Count;
			// Draws even indices only, a checkerboard over 81 cells (0..80), until more than 38
			// cells have been used. After that, any index is allowed.
			int j2 = Mathf.FloorToInt (i2 / 2);

			// Loops until it finds an unused cell. It would never end if all even cells were used
			// while usedTiles.Count is still 38 or fewer.
			while (caseTesting) {

				if (usedTiles.Count > 38)
					index = UnityEngine.Random.Range (0, i2);
				else {
					index = UnityEngine.Random.Range (0, j2);
					index *= 2;
				}

				caseFind = plateau.Instance.plateauTiles [index];

				// -- verifier si la case n'a pas déja été utilisée au tirage
				 if (!usedTiles.Contains (index)) {
					caseTesting = false;
				}

			}
		}

		// ajout dans le tableau de cases jouées 
		usedTiles.Add (index);

		return caseFind;
	}

	// -----------------------------------------------
	string searchForTile ()
	{
		int index = -1;
		string tileString = string.Empty;

		// Neighbour numbers are plain offsets. Row wrap is checked later with % 9, and board
		// bounds with the 0 and 80 limits.
		this.caseApres = (this.lastSuccessHitInt + 1);
		this.caseAvant = (this.lastSuccessHitInt - 1);
		this.caseEnBas = (this.lastSuccessHitInt + this.nbrCases);
		this.caseEnHau = (this.lastSuccessHitInt - this.nbrCases);

		this.cas2Apres = (this.lastSuccessHitInt + 2);
		this.cas2Avant = (this.lastSuccessHitInt - 2);
		this.case2nBas = (this.lastSuccessHitInt + this.nbrCases * 2);
		this.case2nHau = (this.lastSuccessHitInt - this.nbrCases * 2);


		// -- si le touché courant est le premier de la liste
		// ----------------------------------------------------------
		if (this.uniteToucheeEnCours.Count < 2) {
			index = this.oneTile ();
		} else if (this.uniteToucheeEnCours.Count < 3) {

			if (this.testHorizontal ()) {

				// si il y a quelque chose dans l'index après c'est que l'unité est a l'envers (premiére case en haut, deuxiéme en bas)
				index = this.memeLigne ();

				// si l'index est a -1 c'est que aucune nouvelle case horizontal n'est valide 
				// on cherche donc de nouvelles cases sur le même tableau mais dans un pattern différent
				if (index == -1) {
					index = this.oneTile ();
				}

			} else {
				index = this.memeColonne ();
				if (index == -1) {
					index = this.oneTile ();
				}
			}
		} // -- si il y en a plusieurs
		// ----------------------------------------
		else if (this.testTroisSurMemeLigne () || this.lastUnitWasCannon) {
			// on cherche si c'etait pas un cannon il faut verifier la pertinence de cette ligne
			string nouvelle_case = this.HardIA ();
			// HardIA may return a cell from returnsRandomCase or searchForTile. The dictionary
			// lookup expects that cell to be a key.
			index = plateau.Instance.plateauTilesKeys [nouvelle_case];
			this.lastUnitWasCannon = true;
		} else if (this.testTroisSurMemeColonne () || this.lastUnitWasCannon) {
			string nouvelle_case = this.HardIA ();
			index = plateau.Instance.plateauTilesKeys [nouvelle_case];
			this.lastUnitWasCannon = true;
		} else if (this.testHorizontal ()) {

			index = this.memeLigne ();

		} else {
			index = this.memeColonne ();
			if (index == -1) {
				index = this.oneTile ();
			}
		}
		// ----------------------------------------------------------

		if (index == -1) {
			// resilience...
			tileString = this.returnsRandomCase ();
		} else {
			// This adds an entry for each follow-up pick. HardIA adds its own index as well, so
			// some cells may appear more than once.
			usedTiles.Add (index);
			tileString = plateau.Instance.plateauTiles [index];
		}

		return tileString;
	}

	int oneTile ()
	{
		int index = -1;

		// -- test de la case à droite
		if (this.caseApres % 9 != 0 && !usedTiles.Contains (this.caseApres))
			index = this.caseApres;

		// -- test de la case a gauche
		if (index == -1 && this.caseAvant >= 0 && this.lastSuccessHitInt % 9 != 0 && !usedTiles.Contains (this.caseAvant))
			index = this.caseAvant;

		// -- test de la case en bas
		if (index == -1 && this.caseEnBas <= 80 && !usedTiles.Contains (this.caseEnBas))
			index = this.caseEnBas;

		// -- test de la case en haut
		if (index == -1 && this.caseEnHau >= 0 && !usedTiles.Contains (this.caseEnHau))
			index = this.caseEnHau;

		return index;
	}

	int memeLigne ()
	{
		int index = -1;

		// -- test de la case à droite
		if (this.caseApres % 9 != 0 && !usedTiles.Contains (this.caseApres))
			index = this.caseApres;

		// -- test de la case a gauche
		if (index == -1 && this.caseAvant >= 0 && this.lastSuccessHitInt % 9 != 0 && !usedTiles.Contains (this.caseAvant))
			index = this.caseAvant;

		// -- test de la case a gauche + 1
		if (index == -1 && this.uniteToucheeEnCours[0] < this.uniteToucheeEnCours[1] && this.cas2Avant >= 0 && this.lastSuccessHitInt % 9 > 1 && !usedTiles.Contains (this.cas2Avant))
			index = this.cas2Avant;

		// -- test de la case à droite + 1
		if (index == -1 && this.uniteToucheeEnCours[0] > this.uniteToucheeEnCours[1] && this.lastSuccessHitInt % 9 < 7 && !usedTiles.Contains (this.cas2Apres))
			index = this.cas2Apres;

		return index;
	}

	int memeColonne ()
	{
		int index = -1;

		// -- test de la case en bas
		if (this.caseEnBas <= 80 && !usedTiles.Contains (this.caseEnBas))
			index = this.caseEnBas;

		// -- test de la case en haut
		if (index == -1 && this.caseEnHau >= 0 && !usedTiles.Contains (this.caseEnHau))
			index = this.caseEnHau;

		// -- test de la case en haut + 1
		if (index == -1 && this.case2nHau >= 0 && !usedTiles.Contains (this.case2nHau))
			index = this.case2nHau;

		// -- test de la case en bas + 1
		if (index == -1 && this.case2nBas <= 80 && !usedTiles.Contains (this.case2nBas))
			index = this.case2nBas;

		return index;
	}

	bool testTroisSurMemeLigne ()
	{
		int j = this.uniteToucheeEnCours.Count;
		// Three horizontal neighbours n, n+1, n+2 of one row sum to 3n+3. For example, 10+11+12 =
		// 33 = 3×(10+1).
		int result = Mathf.Min (new int [] {this.uniteToucheeEnCours [j - 3], this.uniteToucheeEnCours [j - 2], this.uniteToucheeEnCours [j - 1]});
		int result2 = (this.uniteToucheeEnCours [j - 3] + this.uniteToucheeEnCours [j - 2] + this.uniteToucheeEnCours [j - 1]);
		int result3 = 3 * (result + 1);

		// -- si le resultat des 3 unit = le resultat calculé, c'est qu'elles sont bien sur la même ligne
		if (result2 == result3 && result / 9 == (result + 2) / 9) {
			return true;
		}

		return false;
	}

	bool testTroisSurMemeColonne ()
	{
		int j = this.uniteToucheeEnCours.Count;
		int result = Mathf.Min (new int [] {this.uniteToucheeEnCours [j - 3], this.uniteToucheeEnCours [j - 2], this.uniteToucheeEnCours [j - 1]});
		// Integer average of the last three hits. For a column n, n+9, n+18 the average is n+9 =
		// min + nbrCases.
		int result2 = (this.uniteToucheeEnCours [j - 3] + this.uniteToucheeEnCours [j - 2] + this.uniteToucheeEnCours [j - 1]) / 3;

		int result3 = result + this.nbrCases;

		// -- si le resultat des 3 unit = le resultat calculé, c'est qu'elles sont bien sur la même colonne
		if (result2 == result3) {
			return true;
		}

		return false;
	}

	bool testHorizontal ()
	{
		int j = this.uniteToucheeEnCours.Count;

		// The last two hits are horizontal neighbours when they differ by exactly 1 in one row; 8
		// and 9 lie on two rows.
		if ((this.uniteToucheeEnCours [j - 2] == this.uniteToucheeEnCours [j - 1] + 1 || this.uniteToucheeEnCours [j - 2] == this.uniteToucheeEnCours [j - 1] - 1)
			&& this.uniteToucheeEnCours [j - 2] / 9 == this.uniteToucheeEnCours [j - 1] / 9) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Chooses the next cell of the hit unit from its named positions. A cannon is tried using the
	/// last two shots; other units try position, avant, then apres.
	/// </summary>
	string HardIA ()
	{
		int index = -1;
        abUnits unitTested = this.unitHit;

        // -- si il y a un touché ou plus
        if (IaLastHitList.Count > 0) {
            // Leaves the last enumerated value in unitTested, so with several entries the choice
            // follows dictionary order.
            foreach (KeyValuePair<abUnits, abUnits> item in IaLastHitList) {
                unitTested = item.Value;
            }
		}

		string caseReturn = string.Empty;

		if (unitTested.name == "CANNON_1d") {
			// -- test si on a touché en haut à droite ou gauche / case avant
			if (this.lastShot == unitTested.unitCasePosAvantDr || this.lastShot == unitTested.unitCasePosAvantGa)
				caseReturn = unitTested.unitCasePosAvant;

			// -- test si on a touché  case avant ou case position
			if (this.lastShot == unitTested.unitCasePosAvant || this.lastShot == unitTested.unitCasePosApres)
				caseReturn = unitTested.unitCasePostion;

			// -- test si on a touché la case position et un ne case avant
			if ((this.lastShot == unitTested.unitCasePostion && this.last2Shots[1] == unitTested.unitCasePosAvant) || 
				(this.lastShot == unitTested.unitCasePosAvant && this.last2Shots[1] == unitTested.unitCasePostion))
				caseReturn = unitTested.unitCasePosApres;

			// -- test si on a touché la case position et un ne case apres
			if ((this.lastShot == unitTested.unitCasePostion && this.last2Shots[1] == unitTested.unitCasePosApres) || 
				(this.lastShot == unitTested.unitCasePosApres && this.last2Shots[1] == unitTested.unitCasePostion))
				caseReturn = unitTested.unitCasePosAvant;

			// -- test si on a touché la case avant Gauche et un ne case avant
			if ((this.lastShot == unitTested.unitCasePosAvantGa && this.last2Shots[1] == unitTested.unitCasePosAvant) || 
				(this.lastShot == unitTested.unitCasePosAvant && this.last2Shots[1] == unitTested.unitCasePosAvantGa))
				caseReturn = unitTested.unitCasePosAvantDr;

            // -- test si on a touché la case avant Droite et un ne case avant
			if ((this.lastShot == unitTested.unitCasePosAvantDr && this.last2Shots[1] == unitTested.unitCasePosAvant) || 
				(this.lastShot == unitTested.unitCasePosAvant && this.last2Shots[1] == unitTested.unitCasePosAvantDr))
				caseReturn = unitTested.unitCasePosAvantGa;


            // -- test si on arrive pas à trouver un match parfait...
            if (caseReturn != null && caseReturn != string.Empty) {
                index = plateau.Instance.plateauTilesKeys[caseReturn];

                // -- si la case choisie a été jouée on passe a la case suivante
                if (this.usedTiles.Contains (index))
                    index = -1;
            }


            // Fallback order for the cannon: position, avant, apres, avant-gauche, avant-droite,
            // skipping cells already used.
            if (index == -1) {
                caseReturn = unitTested.unitCasePostion;
                index = plateau.Instance.plateauTilesKeys [caseReturn];
                if (this.usedTiles.Contains (index))
                    index = -1;
            }

            if (index == -1) {
                caseReturn = unitTested.unitCasePosAvant;
                index = plateau.Instance.plateauTilesKeys [caseReturn];
                if (this.usedTiles.Contains (index))
                    index = -1;
            }

            if (index == -1) {
                caseReturn = unitTested.unitCasePosApres;
                index = plateau.Instance.plateauTilesKeys [caseReturn];
                if (this.usedTiles.Contains (index))
                    index = -1;
            }

            if (index == -1) {
                caseReturn = unitTested.unitCasePosAvantGa;
                index = plateau.Instance.plateauTilesKeys [caseReturn];
                if (this.usedTiles.Contains (index))
                    index = -1;
            }

            if (index == -1) {
                caseReturn = unitTested.unitCasePosAvantDr;
                index = plateau.Instance.plateauTilesKeys [caseReturn];
                if (this.usedTiles.Contains (index))
                    index = -1;
            }

        } else { 

            // -- test de la case position
			caseReturn = unitTested.unitCasePostion;
			index = plateau.Instance.plateauTilesKeys [caseReturn];

			// -- si la case choisie a été jouée on passe a la case suivante
			if (this.usedTiles.Contains (index))
				index = -1;

			// -- esaye la case avant, au cas ou l'unité testé est renversée
			// cette valeur sera crappée si c'est une case marquée comme touchée
			// donc index = -1
			if (index == -1) {
				caseReturn = unitTested.unitCasePosAvant;
                if (caseReturn != null && caseReturn != string.Empty) {
                    index = plateau.Instance.plateauTilesKeys [caseReturn];
                    if (this.usedTiles.Contains (index))
                        index = -1;
                }
            }

            // -- même chose pour la case après
            if (index == -1) {
				caseReturn = unitTested.unitCasePosApres;
				index = plateau.Instance.plateauTilesKeys [caseReturn];
				if (this.usedTiles.Contains (index))
					index = -1;

			}
		}

		// -- tester si l'index est toujours à -1
		// c'est qu'on a pas de nouvelles pistes à explorer concernant le touché 
		// on relance normalement la méthode du pattern en le cherchant sur un nouveau touché valide
		if (index == -1) {

			// -- si la liste des touchés contient encore quelque chose
			// (once only: a searchForTile that comes back here takes a random cell)
			if (this.uniteToucheeEnCours.Count > 0 && !this.hardIASearching) {
				// -- on relance le test quoiqu'il arrive
				this.hardIASearching = true;
				caseReturn = this.searchForTile ();
				this.hardIASearching = false;

			} else {
				// -- faudrait pas en arriver à la mais on sait jamais...	
				caseReturn = returnsRandomCase ();
			}
		}

		// -- on marque la case choisie comme déja utilisée (the fallbacks above mark their own)
		if (index != -1)
			this.usedTiles.Add (index);

		return caseReturn;
	}

	/// <summary>
	/// Counts destroyed units in the AI's unit list.
	/// </summary>
	int checkForAIUnitsDestroyed ()
	{
		int j = 0;

		foreach (GameObject unit in plateau.Instance.AiGameUnitsList) {
			if (unit.GetComponent<abUnits> ().IsDestroyed)
				j++;
		}

		return j;
	}

}
