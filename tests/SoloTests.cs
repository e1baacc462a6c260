/*
 * Plays solo games against the computer from the home screen and checks placement, shooting,
 * cards, rewards and the computer's replies. Solo loads MainMenu, seeds UnityEngine.Random with 7
 * and picks a level; Begin places the six Layout units by drag or restore and waits for play;
 * Shoot taps one computer square once Ready holds. All helpers read the shared plateau.Instance
 * and IaPlayer.Instance, and Until advances game time in 0.1 second steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Fresh;

public class SoloTests
{
	/// <summary>
	/// Read on each use, since a revanche replaces the board instance.
	/// </summary>
	static plateau Pl => plateau.Instance;
	static abUnits U(string name) { return GameObject.Find(name).GetComponent<abUnits>(); }
	static abCase Sq(string name) { return GameObject.Find(name).GetComponent<abCase>(); }
	static Vector2 At(string name) { return GameObject.Find(name).transform.position; }
	/// <summary>
	/// Worked case: the tank on R7C3 lying flat gives R7C2 R7C3 R7C4, names sorted and
	/// space-joined.
	/// </summary>
	static string Cells(string unit) { return string.Join(" ", Pl.cellsListJ1.Values.Where(c => c.OccupiedBy == unit).Select(c => c.name).OrderBy(n => n)); }
	static int Attacked(Dictionary<string, abCase> grid) { return grid.Values.Count(c => c.Attacked); }

	/// <summary>
	/// Unit name and target square, used both for drag commands and for the saved prefs.
	/// </summary>
	static readonly string[] Layout = { "VBL_1d R1C1", "VTB_1d R3C2", "TRUCK_1d R5C2", "TANK_1d R7C3", "RL_1d R2C7", "CANNON_1d R6C6" };

	/// <summary>A player who chose on the home screen the computer at this level ("1", "2Cartes"…).</summary>
	static Player Solo(string level, Action setup = null)
	{
		var player = Fresh.Scene("MainMenu");
		// Seeding after the scene loads but before the level click makes draws from
		// UnityEngine.Random after this point repeat from run to run.
		UnityEngine.Random.InitState(7);
		setup?.Invoke();
		player.Wait(1f);
		player.Command("click BoutonIA");
		player.Command("click BoutonIA" + level);
		player.Wait(1f);
		return player;
	}

	static void SaveLayout()
	{
		// Splits Layout into parallel lists: dicoUnits VBL_1d|VTB_1d|… and dicoCells R1C1|R3C2|…,
		// all six unturned.
		PlayerPrefs.SetString("dicoUnits", string.Join("|", Layout.Select(l => l.Split(' ')[0])));
		PlayerPrefs.SetString("dicoCells", string.Join("|", Layout.Select(l => l.Split(' ')[1])));
		PlayerPrefs.SetString("dicoOrientation", "0|0|0|0|0|0");
	}

	/// <summary>Places the units (dragged, or the saved layout restored), starts, and waits for the computer's placement.</summary>
	static void Begin(Player player, bool restore = false)
	{
		if (restore) { player.Command("click BoutonRecup"); player.Wait(1f); }
		else foreach (var move in Layout) player.Command("drag " + move);
		player.Command("click BoutonStart");
		Until(player, () => Pl.gameState == gameStateEnum.Playing);
	}

	static void Until(Player player, Func<bool> done, float max = 120f)
	{
		// Fails once max game seconds pass without done turning true; the default is 120.
		for (float t = 0; !done(); t += 0.1f) { Assert.True(t < max, "timed out"); player.Wait(0.1f); }
	}

	/// <summary>
	/// These tests tap only when all hold: player one's turn in play, movingCamIncremt above 12, no
	/// attack being treated and no shell in flight.
	/// </summary>
	static bool Ready => Pl.gameState == gameStateEnum.Playing && Pl.playerTurn == playerTurnEnum.playerOne && Pl.movingCamIncremt > 12 && !Pl.treatingAttack && GameObject.Find("obus(Clone)") == null;

	/// <summary>On the player's next turn, taps a square of the computer's grid (one of its units' or an empty one) and waits for the shell.</summary>
	static string Shoot(Player player, bool hit)
	{
		Until(player, () => Ready);
		// First unattacked square whose occupancy matches hit; First throws if none is left, so
		// callers stop at game over.
		string square = Pl.cellsListJ2.Values.First(c => !c.Attacked && c.Occupied == hit).name;
		player.Command("tap " + square);
		// Also stops at game over, since the last hit ends the game.
		Until(player, () => !Pl.treatingAttack || Pl.gameState == gameStateEnum.GameOver);
		return square;
	}

	// ---- jobs ----

	[Fact]
	public void UnitsDraggedOntoTheBoardFitOrGoBackAndTurnWhenTapped()
	{
		var player = Solo("0");
		Vector2 cannonStand = At("CANNON_1d"), rlStand = At("RL_1d"), vblStand = At("VBL_1d");
		player.Command("drag TANK_1d R7C3");
		// A placed unit sits 0.15 above its centre square.
		Assert.Equal(At("R7C3") + new Vector2(0, 0.15f), At("TANK_1d"));
		Assert.Equal("R7C2 R7C3 R7C4", Cells("TANK_1d"));

		player.Command("drag CANNON_1d R7C5");   // its front square is the tank's
		player.Command("drag RL_1d R4C9");       // its back square is off the board
		player.Command("drag VBL_1d limitBoundaries_j1");   // off the board
		player.Command("drag TANK_1d depart_j1");
		// Each bad drop sends the unit back to its stand and leaves it unplaced; dragging the
		// placed tank to depart_j1 leaves it where it was.
		Assert.Equal((cannonStand, rlStand, vblStand), (At("CANNON_1d"), At("RL_1d"), At("VBL_1d")));
		Assert.False(U("CANNON_1d").positioned || U("RL_1d").positioned || U("VBL_1d").positioned);
		Assert.Equal(At("R7C3") + new Vector2(0, 0.15f), At("TANK_1d"));

		player.Command("tap TANK_1d");
		player.Wait(0.5f);
		Assert.True(U("TANK_1d").isLeftOriented);
		// A tap turns the tank: its three squares go from a row to a column.
		Assert.Equal("R6C3 R7C3 R8C3", Cells("TANK_1d"));
	}

	[Fact]
	public void StartWithUnitsMissingShowsTheDialogAndTheSavedLayoutComesBack()
	{
		var player = Solo("0");
		Vector2 stand = At("TANK_1d");
		player.Command("drag TANK_1d R1C5");
		player.Command("tap TANK_1d");          // turned, it would leave the board: not placed
		player.Wait(0.5f);
		Assert.False(U("TANK_1d").positioned);
		player.Command("click BoutonStart");
		Assert.True(Open("DialogPostion"));
		Assert.Equal(gameStateEnum.Position, Pl.gameState);
		Assert.Equal(stand, At("TANK_1d"));

		foreach (var move in Layout) player.Command("drag " + move);
		player.Command("click BoutonSave");
		// The fourth orientation is 1: the tank kept the turn from the earlier tap when dragged
		// again.
		Assert.Equal(("R1C1|R3C2|R5C2|R7C3|R2C7|R6C6", "0|0|0|1|0|0"), (PlayerPrefs.GetString("dicoCells"), PlayerPrefs.GetString("dicoOrientation")));
		player.Command("drag TANK_1d R9C5");
		player.Command("click BoutonRecup");
		player.Wait(1f);
		Assert.Equal(At("R7C3") + new Vector2(0, 0.15f), At("TANK_1d"));
		Assert.Equal("R6C3 R7C3 R8C3", Cells("TANK_1d"));   // still turned
		Assert.False(Open("DialogRecup"));
	}

	[Theory]
	[InlineData(0, 54, 8, 1, 95)]   // the win takes the player from rank 0 to rank 1
	[InlineData(1, 140, 29, 2, 0)]
	[InlineData(2, 280, 58, 3, 0)]
	public void AGameAtEachLevelEndsWithItsRewardsThenRevanche(int level, int coins, int xp, int keys, int xp0)
	{
		var player = Solo(level.ToString(), () => Score.AddExper(xp0));
		int coins0 = Score.Coins;
		Begin(player);
		Assert.False(Open("DialogIAplacing"));
		// The computer's six units cover 16 squares, the same count as the hit marks checked in
		// the recap.
		Assert.Equal(16, Pl.cellsListJ2.Values.Count(c => c.Occupied));

		Shoot(player, false);
		Until(player, () => Pl.playerTurn == playerTurnEnum.playerTwo);
		Until(player, () => Ready);
		// One miss hands the turn over, and the computer shoots at least once before the player's
		// turn comes back.
		Assert.True(Attacked(Pl.cellsListJ1) > 0);
		while (Pl.gameState != gameStateEnum.GameOver) Shoot(player, true);
		// A hit keeps the turn, so it is still player one's at game over.
		Assert.Equal(playerTurnEnum.playerOne, Pl.playerTurn);

		Until(player, () => Open("DialogWinLose"));
		Assert.Equal("You win!", T("WinLoseText"));
		// Worked case level 1: coins rise by 140, XP by 29 and keys end at 2.
		Assert.Equal((coins0 + coins, xp0 + xp, keys), (Score.Coins, Score.Exper, Score.Keys));
		player.Command("click DialogWinLoseClose");
		player.Wait(4f);
		Assert.Equal(xp0 > 0, Shown("RankChangePanel"));
		Assert.Equal("You win!", T("EndGameTitle"));
		Assert.Equal(new[] { "Easy", "Normal", "Hard" }[level], T("AiLevelText"));
		Assert.Equal((81, 81), (GameObject.Find("recap1").transform.childCount, GameObject.Find("recap2").transform.childCount));
		Assert.Equal(16, GameObject.Find("recap2").GetComponentsInChildren<Image>().Count(i => i.sprite.name == "recapHit"));
		Assert.Equal("6", T("UnitDestroyedInt"));

		var old = Pl;
		player.Command("click BoutonRevanche");
		player.Wait(1f);
		// old compares equal to null through Unity's destroyed-object check, so the revanche
		// rebuilt the board.
		Assert.True(old == null && Pl != null);
		Assert.Equal((gameStateEnum.Position, level), (Pl.gameState, IaPlayer.Instance.IaLevel));
	}

	/// <summary>
	/// An attacked of -1 means the count is the squares of the one unit destroyed; a revealed of -1
	/// skips the visible-units check.
	/// </summary>
	[Theory]
	[InlineData(0, 2, 0, -1)]
	[InlineData(1, 3, 0, -1)]
	[InlineData(2, 1, 0, -1)]
	[InlineData(3, 0, 5, -1)]
	[InlineData(4, 3, 0, -1)]
	[InlineData(5, 3, 0, -1)]
	[InlineData(6, 0, 0, 1)]
	[InlineData(7, 5, 0, -1)]
	[InlineData(8, 0, 0, 2)]
	[InlineData(9, 1, 0, -1)]
	[InlineData(10, 1, 0, -1)]
	[InlineData(11, -1, 0, 1)]
	[InlineData(12, 5, 0, -1)]
	[InlineData(13, 9, 0, -1)]
	[InlineData(14, 1, 0, -1)]
	[InlineData(15, 9, 0, -1)]
	public void EachCardPlaysItsEffectAndTheTurnGoesOn(int id, int attacked, int uncovered, int revealed)
	{
		var player = Solo("0Cartes", () => OwningOnly(id));
		Assert.Equal(new[] { "Carte" + id }, Pl.cartesManager.cardsObj.Where(c => c.activeSelf).Select(c => c.name));
		Begin(player, restore: true);
		Until(player, () => Ready);
		Assert.Equal("1", T("cardsLeftText"));
		int j1 = Attacked(Pl.cellsListJ1);

		player.Command("click btCarteJ1");
		player.Command("click Carte" + id);
		// Taps an empty computer square in rows and columns 3 to 7, so a card's pattern stays on
		// the board.
		player.Command("tap " + Pl.cellsListJ2.Values.First(c => !c.Occupied && c.ROW > 2 && c.ROW < 8 && c.COL > 2 && c.COL < 8).name);
		// Cards 2, 10 and 14 are held as a defence instead of striking at once.
		if (id == 2 || id == 10 || id == 14) Assert.Equal(id, Pl.P1oppoDefenseCard);
		while (Pl.playerTurn == playerTurnEnum.playerOne) { if (Ready) Shoot(player, false); else player.Wait(0.1f); }

		var destroyed = Pl.AiGameUnitsList.Select(u => u.GetComponent<abUnits>()).Where(u => u.IsDestroyed).ToList();
		Assert.Equal(attacked >= 0 ? attacked : destroyed.Single().nombreDeCasesOcupees, Attacked(Pl.cellsListJ2));
		Assert.Equal(uncovered, Pl.cellsListJ2.Values.Count(c => c.GetComponent<SpriteRenderer>().sprite.name == "uncoveredTile"));
		Assert.Equal(0, Pl.currentCardsLeft);
		// A spent card's button is no longer interactable and no cards remain.
		Assert.False(Pl.cartesManager.cardsObj[id].GetComponent<Button>().interactable);
		if (revealed >= 0)
		{
			player.Wait(1.5f);
			Assert.Equal(revealed, Pl.AiGameUnitsList.Count(u => u.GetComponent<SpriteRenderer>().enabled));
		}
		if (id == 2 || id == 10 || id == 14)
		{
			Until(player, () => Ready);   // the defence met the computer's next shot
			Assert.Equal(-1, Pl.P1oppoDefenseCard);
			if (id == 14) Assert.Equal(j1, Attacked(Pl.cellsListJ1));   // the dome stopped it
		}
	}

	/// <summary>A rank 1 player (one card a game) who owns only this card and has the saved layout.</summary>
	static void OwningOnly(int id)
	{
		Score.AddExper(100);
		// Worked case id 3: sixteen entries, 6 at position 3 and 0 elsewhere; for id 0 the entry
		// is 1, since 2 × 0 would be 0.
		PlayerPrefs.SetString("poca", string.Join("5", Enumerable.Range(0, 16).Select(i => i != id ? "0" : i == 0 ? "1" : (2 * i).ToString())));
		SaveLayout();
	}

	[Fact]
	public void ARowCardOnARowAlreadyShotEndsTheTurnWithNoShot()
	{
		var player = Solo("0Cartes", () => OwningOnly(5));
		Begin(player, restore: true);
		Until(player, () => Ready);
		// K-named squares are the computer's grid, as the count of 3 over cellsListJ2 below shows.
		foreach (var square in new[] { "K5Q7", "K5Q5", "K5Q3" }) Sq(square).Attacked = true;   // shot in earlier turns
		int j1 = Attacked(Pl.cellsListJ1);
		player.Command("click btCarteJ1");
		player.Command("click Carte5");
		player.Command("tap K5Q2");
		Until(player, () => Attacked(Pl.cellsListJ1) > j1, 30f);   // the computer's turn comes
		// The row card adds no attack on a row whose squares were all shot, yet the turn still
		// passes.
		Assert.Equal(3, Attacked(Pl.cellsListJ2));
	}

	[Theory]
	[InlineData(5, "3 5 7")]
	[InlineData(7, "1 3 5 7 9")]
	public void TheComputerPlaysARowCardOnOneOfYourRows(int id, string columns)
	{
		var player = Solo("2Cartes", SaveLayout);
		Begin(player, restore: true);
		var ia = IaPlayer.Instance;
		// Misses until the computer has shot once, read from its private lastShot.
		while (Build.Get<string>(ia, "lastShot") == string.Empty) { if (Ready) Shoot(player, false); else player.Wait(0.1f); }
		ia.IaDeck = new List<int> { id };   // after its first shot, which may play a card another way
		// The deck empties when the computer plays the planted card.
		while (ia.IaDeck.Count > 0) { if (Ready) Shoot(player, false); else player.Wait(0.1f); }
		Until(player, () => Ready, 30f);
		// Some row of the player's grid must have every listed column attacked; card 5 covers
		// columns 3, 5 and 7.
		Assert.Contains(Enumerable.Range(1, 9), row => columns.Split(' ').All(c => Sq("R" + row + "C" + c).Attacked));
	}

	[Fact]
	public void TheComputerPlaysACardFromItsDeck()
	{
		var player = Solo("1Cartes", SaveLayout);
		var deck = IaPlayer.Instance.IaDeck;
		Assert.Equal(4, deck.Count);
		player.Command("click BoutonRecup");
		player.Wait(1f);
		player.Command("click BoutonStart");
		string shown = "carteDos";
		while (shown == "carteDos")
		{
			if (Ready) Shoot(player, false); else player.Wait(0.1f);
			// The card back shows until the computer plays; then the sprite name, after its first
			// four characters, gives the card id that must have left the deck.
			shown = Pl.btCarteJ2Image.sprite.name;
		}
		Assert.Equal(3, deck.Count);
		Assert.DoesNotContain(int.Parse(shown.Substring(4)), deck);
		Until(player, () => Ready);
	}

	[Fact]
	public void QuittingAGameCostsItsXpAtTheNextHomeStart()
	{
		var player = Solo("1", () => Score.AddExper(100));
		Begin(player);
		player.Command("click BoutonRetour");
		Assert.True(Open("DialogQuitGame"));
		Assert.Equal("20", T("XpLoseAmount"));
		player.Command("click BoutonQuitterPartie");
		player.Wait(1f);
		// Worked case: 100 XP less the 20 shown in the dialog leaves 80 back on the home screen.
		Assert.Equal(("MainMenu", 80), (Engine.ActiveScene, Score.Exper));
	}

	// ---- rules ----

	[Theory]
	[InlineData("TANK_1d", "R5C2", false, false)]
	[InlineData("TANK_1d", "R5C1", false, true)]
	[InlineData("TANK_1d", "R1C5", true, true)]
	[InlineData("VTB_1d", "R4C9", false, true)]
	[InlineData("VTB_1d", "R9C4", true, true)]
	[InlineData("CANNON_1d", "R5C5", false, false)]
	[InlineData("CANNON_1d", "R9C5", false, true)]
	[InlineData("CANNON_1d", "R7C5", false, true)]
	[InlineData("CANNON_1d", "R7C3", false, true)]
	[InlineData("VBL_1d", "limitBoundaries_j1", false, true)]
	public void TheFitIsRedOffTheEdgeOrOnAnotherUnit(string unit, string square, bool left, bool red)
	{
		var player = Solo("0");
		player.Command("drag TANK_1d R7C3");
		var data = U(unit);
		data.isLeftOriented = left;
		// Orientation and position are set directly, then three frames pass so the fit colour is
		// updated; the tank on R7C3 is the unit to collide with.
		data.transform.position = At(square);
		Fresh.Frames(3);
		Assert.Equal(red ? Color.red : Color.white, data.sousUnit.color);
	}

	[Fact]
	public void HitsCountUntilTheUnitIsDestroyedAndAMissEndsTheTurn()
	{
		var player = Solo("0");
		Begin(player);
		Until(player, () => Ready);
		var tank = U("TANK_2d");
		// The tank's centre, front and back squares, shot in turn.
		var squares = new[] { tank.unitCasePostion, tank.unitCasePosAvant, tank.unitCasePosApres };
		for (int i = 0; i < 3; i++)
		{
			Until(player, () => Ready);
			player.Command("tap " + squares[i]);
			Until(player, () => !Pl.treatingAttack);
			Assert.Equal((i + 1, i == 2), (tank.nombreDeCasesHit, tank.IsDestroyed));
			// Hits keep the turn and leave the shot counter at 0.
			Assert.Equal((playerTurnEnum.playerOne, 0), (Pl.playerTurn, Pl.nombreDeCoupsJoues));
			Assert.Equal("caseBlastMarkHit", GameObject.Find(squares[i]).GetComponent<SpriteRenderer>().sprite.name);
		}
		player.Wait(1.5f);
		Assert.Equal(Color.red, Pl.troisCases1.GetComponent<SpriteRenderer>().color);
		Assert.True(tank.GetComponent<SpriteRenderer>().enabled);

		string miss = Shoot(player, false);
		Assert.Equal("caseBlastMark", GameObject.Find(miss).GetComponent<SpriteRenderer>().sprite.name);
		player.Wait(3f);
		// After the miss, the computer's turn shows Computer as the state text.
		Assert.Equal((playerTurnEnum.playerTwo, "Computer"), (Pl.playerTurn, T("gameStateText")));
		Until(player, () => Pl.playerTurn == playerTurnEnum.playerOne);
		player.Wait(1f);
		Assert.NotNull(GameObject.Find("yourTurn"));
	}

	[Theory]
	[InlineData(1, "R7C4")]
	[InlineData(2, "R7C2")]
	public void AfterAHitTheComputerShootsNextToIt(int level, string next)
	{
		var player = Solo(level.ToString());
		Begin(player);
		Shoot(player, false);
		// The computer remembers a hit on the tank's centre, as after its own shot there.
		var ia = IaPlayer.Instance;
		var tank = U("TANK_1d");
		int key = Pl.plateauTilesKeys["R7C3"];
		Sq("R7C3").Attacked = true;
		tank.nombreDeCasesHit = 1;
		ia.unitHit = tank;
		ia.IaLastHitList[tank] = tank;
		ia.lastShotHitInt = key;
		ia.usedTiles.Add(key);
		// lastShot is private, so it is set through Build.Set.
		Build.Set(ia, "lastShot", "R7C3");
		var before = Pl.cellsListJ1.Values.Where(c => c.Attacked).ToList();
		Until(player, () => Attacked(Pl.cellsListJ1) > before.Count);
		// Exactly one new square is attacked, and it depends on the level: R7C4 at 1, R7C2 at 2.
		Assert.Equal(next, Pl.cellsListJ1.Values.Single(c => c.Attacked && !before.Contains(c)).name);
	}

	[Theory]
	[InlineData(3, "K5Q5", "K5Q5 K6Q5 K4Q5 K5Q4 K5Q6")]
	[InlineData(3, "K1Q1", "K1Q1 K2Q1 K1Q2")]
	[InlineData(5, "K4Q2", "K4Q7 K4Q5 K4Q3")]
	[InlineData(7, "K4Q2", "K4Q9 K4Q7 K4Q5 K4Q3 K4Q1")]
	[InlineData(13, "K9Q9", "K9Q9 K9Q8 K9Q7 K9Q6 K9Q5 K9Q4 K9Q3 K9Q2 K9Q1")]
	[InlineData(12, "K5Q5", "K5Q5 K6Q5 K4Q5 K5Q4 K5Q6")]
	[InlineData(12, "K9Q1", "K9Q1 K8Q1 K9Q2")]
	[InlineData(15, "K5Q5", "K5Q5 K6Q5 K4Q5 K5Q4 K5Q6 K6Q6 K4Q6 K4Q4 K6Q4")]
	[InlineData(15, "K1Q9", "K1Q9 K2Q9 K1Q8 K2Q8")]
	public void CardsTargetTheirPatternOfSquares(int id, string square, string targets)
	{
		var player = Solo("0");
		Pl.playerTurn = playerTurnEnum.playerOne;
		// Calls playedCardById directly and reads its private caseStr list, whose order is checked
		// too; at a corner such as K1Q1 the off-board squares are dropped.
		Pl.playedCardById(GameObject.Find(square), id);
		Assert.Equal(targets, string.Join(" ", Build.Get<List<string>>(Pl, "caseStr")));
	}
}
