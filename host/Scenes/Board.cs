// The battle board shared by the solo, LAN and online scenes: camera, managers, the two 9×9 grids
// (tile prefabs), stands, board limits, the twelve units, shells and effects, card objects, bottom
// buttons, texts and avatars, the in-game cards, the end screen and the common dialogs.
using System;
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
	/// <summary>What the board builder made that a scene may wire further.</summary>
	public class BoardParts
	{
		public GameObject canvas, endGame, boutonHome;
		/// <summary>The end screen's revanche button, left for the scene to wire.</summary>
		public GameObject boutonRevanche;
		public GameInterfaceManager gameInterface;
		public cartesManager cards;
	}

	// Tiles 1 unit apart on the isometric grid (plateau.Plateaux). Tile colliders are wide so that a unit
	// dragged in the host's five steps already touches its target at the fourth; units keep a small trigger
	// around their centre square, so that only the board limits (boxes covering what lies off the grid)
	// touch a unit whose centre is off the board, never one placed on it.
	static readonly Vector2 TileCollider = new Vector2(6f, 4.4f);
	static readonly Vector2[] UnitCollider = { new Vector2(-0.4f, -0.3f), new Vector2(0.4f, -0.3f), new Vector2(0.4f, 0.3f), new Vector2(-0.4f, 0.3f) };

	// name, squares, stand centre x (the stands are in a row under each grid)
	static readonly (string name, int cells, float x)[] UnitKinds =
		{ ("VBL", 1, -7f), ("VTB", 2, -4.5f), ("TRUCK", 2, -1.5f), ("TANK", 3, 1.5f), ("RL", 3, 4.5f), ("CANNON", 5, 7.5f) };

	/// <summary>Where square (row, col), 1-based, of a grid sits (as plateau.Plateaux lays them).</summary>
	public static Vector3 SquarePos(int row, int col, bool joueur2)
	{
		return new Vector3(col - row + (joueur2 ? 21f : 0f), 4.5f - (row + col - 1) * 0.5f + (joueur2 ? 12f : 0f), 0f);
	}

	/// <summary>
	/// Builds the board around `board` (plateau, netplateau or oNetplateau, already added to its object, which
	/// the scene creates after its PersistentManagerScript). `shell` is the board's projectile script.
	/// The bottom buttons and the quit dialog call the board's demarrer, retrouMenu and exitGame by name.
	/// </summary>
	public static BoardParts Board(GamePlateauManager board, Type shell)
	{
		foreach (var lang in new[] { "English", "French" })
		{
			bool en = lang == "English";
			LeanLocalization.SetPhrase(lang, "placeUnits", en ? "Place your units" : "Placez vos unités");
			LeanLocalization.SetPhrase(lang, "playerWins", en ? "You win!" : "Vous avez gagné !");
			LeanLocalization.SetPhrase(lang, "playerLoses", en ? "You lose!" : "Vous avez perdu !");
			LeanLocalization.SetPhrase(lang, "AI_Easy", en ? "Easy" : "Facile");
			LeanLocalization.SetPhrase(lang, "AI_Normal", en ? "Normal" : "Normal");
			LeanLocalization.SetPhrase(lang, "AI_Hard", en ? "Hard" : "Difficile");
		}

		var camGo = Obj("Main Camera", null, new Vector3(0, 0, -10));
		camGo.tag = "MainCamera";
		Add<Camera>(camGo).orthographicSize = 7f;
		board.cameraShake = Add<CameraShake>(camGo);
		var events = Obj("EventSystem");
		Add<EventSystem>(events);
		Add<DragThresholdUtil>(events);

		ScoreManager(false);
		SoundManager();
		Add<sharedData>(Obj("sharedData")).gameManager = board;

		// ---- the grids: tile prefabs, containers, limits, launchers ----
		board.nbrCases = 9;
		board.Conteneur1 = Obj("Joueur1");
		board.Conteneur2 = Obj("Joueur2");
		board.BoardTilePrefab = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			var tile = Obj(i == 0 ? "CaseFoncee" : "CaseClaire");
			Add<SpriteRenderer>(tile).sprite = Sprite(tile.name);
			Add<BoxCollider2D>(tile).size = TileCollider;
			Add<abCase>(tile).caseBlastMark = Sprite("caseBlastMark");
			board.BoardTilePrefab[i] = Engine.Prefab(tile);
		}
		board.limitBoundaries_j1 = Limits("limitBoundaries_j1", false);
		board.limitBoundaries_j2 = Limits("limitBoundaries_j2", true);
		board.depart_j1 = Obj("depart_j1", null, new Vector3(10f, 4f, 0f));
		board.depart_j2 = Obj("depart_j2", null, new Vector3(11f, 8f, 0f));

		// ---- shells and effects (prefabs) ----
		var obus = Obj("obus");
		Add<SpriteRenderer>(obus).sprite = Sprite("obus");
		obus.AddComponent(shell);
		board.obus = Engine.Prefab(obus);
		board.explosion_land = Effect("explosion_land");
		board.BigExplosion_land = Effect("BigExplosion_land");
		board.explosion_smoke = Effect("explosion_smoke");
		board.smokeHit = Effect("smokeHit");
		board.target = Effect("target");
		board.caseBlastMark = Sprite("caseBlastMark");
		board.caseBlastMarkHit = Sprite("caseBlastMarkHit");
		board.uncoveredTile = Sprite("uncoveredTile");
		board.uncoveredTileHit = Sprite("uncoveredTileHit");

		// ---- radars: the enemy's units (shown on the player's turn) and the player's own ----
		GameObject Icon(string name, GameObject radar)
		{
			var go = Obj(name, radar);
			Add<SpriteRenderer>(go).sprite = Sprite("radar" + name.Replace("J1", ""));
			return go;
		}
		board.radar = Obj("radar", null, new Vector3(30f, 14f, 0f));
		board.uneCase = Icon("uneCase", board.radar);
		board.deuxCases1 = Icon("deuxCases1", board.radar);
		board.deuxCases2 = Icon("deuxCases2", board.radar);
		board.troisCases1 = Icon("troisCases1", board.radar);
		board.troisCases2 = Icon("troisCases2", board.radar);
		board.cinqCases = Icon("cinqCases", board.radar);
		board.radarJ1 = Obj("radarJ1", null, new Vector3(9f, 2f, 0f));
		board.uneCaseJ1 = Icon("uneCaseJ1", board.radarJ1);
		board.deuxCases1J1 = Icon("deuxCases1J1", board.radarJ1);
		board.deuxCases2J1 = Icon("deuxCases2J1", board.radarJ1);
		board.troisCases1J1 = Icon("troisCases1J1", board.radarJ1);
		board.troisCases2J1 = Icon("troisCases2J1", board.radarJ1);
		board.cinqCasesJ1 = Icon("cinqCasesJ1", board.radarJ1);

		// ---- card objects flying over the boards (inactive until a card launches them) ----
		board.card3 = CardObject("card3", new Vector2(15f, 6f));      // drone: uncovers as it passes the square
		Add<droneposition>(board.card3).plateau = board;
		board.card5 = CardObject("card5", new Vector2(-15f, 0f));     // planes: strike as they pass each square
		board.card6 = CardObject("card6", new Vector2(15f, 6f));
		board.card7 = CardObject("card7", new Vector2(-15f, 0f));
		board.card8 = CardObject("card8", new Vector2(6f, 3f));
		board.card9 = CardObject("card9", new Vector2(20f, 9f));      // missile
		board.card12 = CardObject("card12", new Vector2(-1f, -15f));  // volley falling on the square
		board.card13 = CardObject("card13", new Vector2(-15f, 0f));

		// ---- units on their stands ----
		foreach (bool second in new[] { false, true })
			foreach (var kind in UnitKinds)
				(second ? board.AiGameUnitsList : board.gameUnitsList).Add(Unit(kind.name + (second ? "_2d" : "_1d"), kind.cells, kind.x, second));

		// ---- canvas: state, avatars, turn sign, bottom buttons, cards ----
		var canvas = Obj("Canvas");
		Add<RectTransform>(canvas);
		board.gameStateText = Text("gameStateText", canvas);
		board.gameStateBg = Image("gameStateBg", canvas);
		board.player1Img = Image("player1Img", canvas).gameObject;
		board.player2Img = Image("player2Img", canvas).gameObject;
		board.rankList = new System.Collections.Generic.List<Sprite>(Sprites("rank", 6));
		board.yourTurn = Text("yourTurn", canvas, "Your turn!").gameObject;
		board.yourTurn.SetActive(false);

		board.boutonSave = Button("BoutonSave", canvas, board.savePositions, false).gameObject;
		board.boutonRecup = Button("BoutonRecup", canvas, board.recupPos, false).gameObject;
		board.boutonStart = Button("BoutonStart", canvas, ByName(board, "demarrer"), false).gameObject;
		board.boutonRetour = Button("BoutonRetour", canvas, ByName(board, "retrouMenu")).gameObject;

		var parts = new BoardParts { canvas = canvas };
		var gimGo = Obj("GameInterfaceManager");
		var gameMusic = Add<AudioSource>(gimGo);
		gameMusic.clip = new AudioClip("gameMusic");
		gameMusic.loop = true;
		var gim = parts.gameInterface = Add<GameInterfaceManager>(gimGo);
		Set(gim, "gameManager", board);

		var btJ1 = Button("btCarteJ1", canvas, gim.showCardsList, false);
		board.btCarteJ1 = btJ1.gameObject;
		board.btCarteJ1Image = Image("btCarteJ1Image", board.btCarteJ1);
		board.cardsLeftText = Text("cardsLeftText", board.btCarteJ1, "0");
		board.btCarteJ2 = Obj("btCarteJ2", canvas, false);
		board.btCarteJ2Image = Image("btCarteJ2Image", board.btCarteJ2);
		board.btCarteStaticImage = Sprite("carteDos");
		board.btCarteJ1Image.sprite = board.btCarteJ2Image.sprite = board.btCarteStaticImage;

		GameObject box;
		var dCartes = Dialog<DialogCartes>("DialogCartes", canvas, out box);
		Button("DialogCartesClose", box, dCartes.Close);
		var cards = parts.cards = Add<cartesManager>(Obj("cartesManager"));
		Set(cards, "inGameCards", true);
		cards.cardIdImages = Sprites("card", 16);
		cards.cardsObj = new GameObject[16];
		for (int i = 0; i < 16; i++)
		{
			int id = i;
			var b = Button("Carte" + i, box, () => { board.playCardJ1(id); dCartes.Close(); });
			b.GetComponent<Image>().sprite = cards.cardIdImages[i];
			cards.cardsObj[i] = b.gameObject;
		}
		board.cartesManager = cards;

		// ---- the end screen: titles, both recap boards, rewards, bars, revanche and home ----
		var end = parts.endGame = gim.endGame = Obj("EndGame", canvas, false);
		gim.endGameTopElmnt = Obj("EndGameTop", canvas, false);
		gim.endGameTitle = Text("EndGameTitle", gim.endGameTopElmnt);
		gim.bandeauWin = Image("BandeauWin", gim.endGameTopElmnt, Sprite("bandeauWin")).gameObject;
		gim.bandeauLose = Image("BandeauLose", gim.endGameTopElmnt, Sprite("bandeauLose")).gameObject;
		gim.aiLevelTitle = Text("AiLevelTitle", end, "Level");
		gim.aiLevelText = Text("AiLevelText", end, "-");
		gim.unitDestroyedTitle = Text("UnitDestroyedTitle", end, "Units destroyed");
		gim.unitDestroyedInt = Text("UnitDestroyedInt", end, "0");
		gim.keysIcon = Image("KeysIcon", end, Sprite("clef")).gameObject;
		gim.keyIntField = Text("KeysInt", end, "0");
		gim.aiExpInt = Text("AiExpInt", end, "0");
		gim.aiMoneyInt = Text("AiMoneyInt", end, "0");
		gim.udExpInt = Text("UdExpInt", end, "0");
		gim.udMoneyInt = Text("UdMoneyInt", end, "0");
		gim.TotExpInt = Text("TotExpInt", end, "0");
		gim.TotMoneyInt = Text("TotMoneyInt", end, "0");
		gim.expBar = Add<Slider>(Obj("EndXPBar", end));
		gim.expBarTxt = Text("EndXPText", end, "0");
		gim.tunBarTxt = Text("EndCoinsText", end, "0");
		gim.mpBarTxt = Text("EndMPText", end, "0");
		gim.rankLevel = Image("EndRankLevel", end).gameObject;
		gim.rankLevels = Sprites("rank", 6);
		gim.Conteneur1 = Obj("recap1", end);
		gim.Conteneur2 = Obj("recap2", end);
		gim.BoardTile = RecapTile("recapEmpty");
		gim.BoardOccupied = RecapTile("recapOccupied");
		gim.BoardHit = RecapTile("recapHit");
		gim.BoardAttacked = RecapTile("recapAttacked");
		parts.boutonRevanche = Button("BoutonRevanche", end, null).gameObject;
		parts.boutonHome = Button("BoutonHome", end, ByName(board, "retrouMenu")).gameObject;

		RankPanel(canvas);

		// ---- dialogs ----
		var position = Dialog<DialogPostion>("DialogPostion", canvas, out box);
		Text("DialogPostionText", box, "Place all your units on the board first.");
		Button("DialogPostionClose", box, position.Close);
		var recup = Dialog<DialogRecup>("DialogRecup", canvas, out box);
		Text("DialogRecupText", box, "Restoring your layout...");
		var placing = Dialog<DialogIAplacing>("DialogIAplacing", canvas, out box);
		Text("DialogIAplacingText", box, "The opponent places its units");
		placing.dots = Text("DialogIAplacingDots", box);
		var winLose = Dialog<DialogWinLose>("DialogWinLose", canvas, out box);
		winLose.winLoseText = Text("WinLoseText", box);
		Button("DialogWinLoseClose", box, winLose.Close);
		var quit = Dialog<DialogQuitGame>("DialogQuitGame", canvas, out box);
		Text("DialogQuitGameText", box, "Leave the game? You lose XP:");
		var lose = Text("XpLoseAmount", box, "0");
		if (board.GetType().GetField("xpLoseAmount") != null) Set(board, "xpLoseAmount", lose);
		Button("BoutonQuitterPartie", box, ByName(board, "exitGame"));
		Button("DialogQuitGameClose", box, quit.Close);
		var retourGo = Obj("DialogRetour", canvas);
		var retour = Add<DialogRetour>(retourGo);
		retour.DialogBox = Obj("DialogBox", retourGo, false);
		Text("DialogRetourText", retour.DialogBox, "Loading...");
		return parts;
	}

	/// <summary>A button's call of a board method by name, as the inspector wires it (none if the board has none).</summary>
	static UnityAction ByName(object target, string method)
	{
		var m = target.GetType().GetMethod(method, Type.EmptyTypes);
		return m == null ? null : () => m.Invoke(target, null);
	}

	/// <summary>
	/// The limits of a grid, all named as the limit. The player's own grid, where units are dragged, is
	/// surrounded by boxes covering what lies off it on screen, its stands included: one above it, one below,
	/// and beside each row of squares (row + col = s, y = 5 - s/2) one on each side, thin (0.08) so that they
	/// stay clear of a unit resting on a square (its trigger and its 0.15 lift) yet leave no gap that a unit's
	/// trigger (0.6 high) fits in. The other grid's units are put on its squares by code, so its limit is the
	/// one box at its top corner.
	/// </summary>
	static GameObject Limits(string name, bool joueur2)
	{
		var limit = Obj(name, null, SquarePos(0, 0, joueur2));
		if (joueur2) { Add<BoxCollider2D>(limit).size = new Vector2(1f, 0.9f); return limit; }
		void Box(float left, float right, float bottom, float top)
		{
			var box = Obj(name, limit);
			box.transform.position = new Vector3((left + right) / 2f, (bottom + top) / 2f, 0f);
			Add<BoxCollider2D>(box).size = new Vector2(right - left, top - bottom);
		}
		Box(-13.5f, 13.5f, 4.46f, 10f);
		Box(-13.5f, 13.5f, -10f, -4.46f);
		for (int s = 2; s <= 18; s++)
		{
			float y = 5f - s / 2f, w = Math.Min(s - 2, 18 - s);
			Box(-13.5f, -w - 0.5f, y - 0.04f, y + 0.04f);
			Box(w + 0.5f, 13.5f, y - 0.04f, y + 0.04f);
		}
		return limit;
	}

	static GameObject Effect(string name)
	{
		var go = Obj(name);
		Add<SpriteRenderer>(go).sprite = Sprite(name);
		return Engine.Prefab(go);
	}

	static GameObject RecapTile(string name)
	{
		var go = Obj(name);
		Add<Image>(go).sprite = Sprite(name);
		return Engine.Prefab(go);
	}

	static GameObject CardObject(string name, Vector2 velocity)
	{
		var go = Obj(name, null, false);
		Add<SpriteRenderer>(go).sprite = Sprite(name);
		var fly = Add<InstantVelocity>(go);
		fly.velocity = velocity;
		fly.GO = go;
		go.GetComponent<Rigidbody2D>().gravityScale = 0f;
		return go;
	}

	/// <summary>A unit on its stand: stand squares named by its origin squares, laid out as its footprint.</summary>
	static GameObject Unit(string name, int cells, float standX, bool joueur2)
	{
		var centre = new Vector3(standX, -6.5f, 0f) + (joueur2 ? new Vector3(21f, 12f, 0f) : Vector3.zero);
		var go = Obj(name, null, centre + new Vector3(0, 0.15f, 0));
		Add<SpriteRenderer>(go).sprite = Sprite(name.Substring(0, name.Length - 3).ToLower());
		var data = Add<abUnits>(go);
		foreach (var f in typeof(abUnits).GetFields())
			if (f.FieldType == typeof(string)) f.SetValue(data, string.Empty);
		data.nombreDeCasesOcupees = cells;
		data.destroyed = Sprite(name.Substring(0, name.Length - 3).ToLower() + "Destroyed");
		data.sousUnitHL = Obj("sousUnitHL", go, new Vector3(0, 0, 0.4f), false);
		data.sousUnit = Add<SpriteRenderer>(data.sousUnitHL);
		data.sousUnit.sprite = Sprite("selection");
		data.shadowHL = Obj("shadowHL", go, new Vector3(0, 0, 0.1f));
		Add<SpriteRenderer>(data.shadowHL).sprite = Sprite("shadow");
		data.onLongPress.AddListener(data.activDrag);
		Add<abUnitDrag>(go).DistanceToCamera = 10f;
		var collider = Add<PolygonCollider2D>(go);
		collider.points = UnitCollider;
		collider.isTrigger = true;

		string Stand(string part, float dx, float dy)
		{
			var s = Obj(name + "_" + part, null, centre + new Vector3(dx, dy, 0));
			Add<SpriteRenderer>(s).sprite = Sprite("stand");
			Add<abCase>(s).standCase = true;
			return s.name;
		}
		data.PostionCentre = data.unitCasePostion = Stand("C", 0, 0);
		if (cells >= 3) data.PostionAvant = data.unitCasePosAvant = Stand("Av", -1f, 0.5f);
		if (cells >= 2) data.PostionApres = data.unitCasePosApres = Stand("Ap", 1f, -0.5f);
		if (cells == 5)
		{
			data.PostionAvantGa = data.unitCasePosAvantGa = Stand("AvGa", -2f, 0f);
			data.PostionAvantDr = data.unitCasePosAvantDr = Stand("AvDr", 0f, 1f);
		}
		return go;
	}
}
