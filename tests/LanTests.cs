using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;
using static Fresh;

/// <summary>The LAN game (localMultiGame): this copy hosts; the other player is another copy of the program.</summary>
public class LanTests : IDisposable
{
	// Both sides' saved layout (unit centres) and the sixteen squares it covers.
	const string Units = "VBL_1d|VTB_1d|TRUCK_1d|TANK_1d|RL_1d|CANNON_1d", Centres = "R1C1|R3C2|R5C2|R7C2|R9C2|R5C7";
	static readonly string[] Covered = "R1C1 R3C2 R3C3 R5C2 R5C3 R7C1 R7C2 R7C3 R9C1 R9C2 R9C3 R4C6 R5C6 R5C7 R5C8 R6C6".Split(' ');

	Player player;

	public void Dispose() { NetworkManager.Shutdown(); }

	/// <summary>Frames for this many seconds of the wall clock.</summary>
	static void Pause(double seconds)
	{
		var clock = Stopwatch.StartNew();
		Until(() => clock.Elapsed.TotalSeconds >= seconds);
	}

	static abCase Tile(string name) { return GameObject.Find(name).GetComponent<abCase>(); }
	static string Enemy(string square) { return square.Replace('R', 'K').Replace('C', 'Q'); }

	/// <summary>The other copy's prefs: the layout and the name "Joiner".</summary>
	const string JoinerPrefs = "{\"aBUserNkName\":\"Joiner\",\"dicoUnits\":\"" + Units + "\",\"dicoCells\":\"" + Centres + "\",\"dicoOrientation\":\"0|0|0|0|0|0\"}";

	/// <summary>From the home screen's local dialog this copy hosts and the other joins, until both players are in.</summary>
	OtherCopy Connected(out netplateau np)
	{
		player = Fresh.Scene("MainMenu");
		PlayerPrefs.SetString("aBUserNkName", "Host");
		PlayerPrefs.SetString("dicoUnits", Units);
		PlayerPrefs.SetString("dicoCells", Centres);
		PlayerPrefs.SetString("dicoOrientation", "0|0|0|0|0|0");
		player.Command("click BoutonLocalMulti");
		player.Command("click BoutonHost");
		var other = new OtherCopy("wait 1;click BoutonLocalMulti;click BoutonJoin", JoinerPrefs);
		Until(() => MatchController.Instance != null && MatchController.Instance.playersArePresent);
		np = netplateau.Instance;
		return other;
	}

	/// <summary>
	/// Both restore their saved layout and press start, until play begins here: the other copy first, this one once
	/// the other's layout has reached it and a few frames have passed, as players do.
	/// </summary>
	void BothStart(OtherCopy other, netplateau np)
	{
		other.Send("click BoutonRecup;wait 0.5;click BoutonStart");
		player.Command("click BoutonRecup");
		Until(() => np.remoteUnitsOK);
		Pause(0.1);
		player.Command("click BoutonStart");
		Until(() => np.gameState != gameStateEnum.Position); // Playing, or already Waiting when the other begins
	}

	/// <summary>
	/// Fires at a square of the enemy grid once it is this copy's turn, until the shot has landed, then waits a second
	/// as a player would.
	/// </summary>
	void Shoot(netplateau np, string square)
	{
		Until(() => np.gameState == gameStateEnum.Playing && np.playerTurn == playerTurnEnum.playerOne && !np.treatingAttack && np.movingCamIncremt > 12);
		player.Command("tap " + square);
		Until(() => Tile(square).Attacked && !np.treatingAttack);
		Pause(1.0);
	}

	/// <summary>The other copy misses if it has the turn, then this one destroys the whole enemy layout.</summary>
	void Win(OtherCopy other, netplateau np)
	{
		if (np.playerTurn == playerTurnEnum.playerTwo) other.Send("wait 2;tap K9Q9;wait 3;tap K8Q9"); // the second only if the first came before its turn
		foreach (var square in Covered) Shoot(np, Enemy(square));
		Until(() => DialogWinLose.Instance.isVisible);
	}

	// ---- the jobs, against another copy ----

	[Fact]
	public void HostAndJoinShowBothBoardsCloseTheWaitAndAgreeOnWhoBegins()
	{
		using var other = Connected(out var np);
		Assert.Equal((81, 81), (np.Conteneur1.transform.childCount, np.Conteneur2.transform.childCount));
		Assert.False(DialogWaitingForOpp.Instance.DialogBox.activeSelf);
		other.Ask("wait 0.6;show DialogWaitingForOpp;show K9Q9", "K9Q9: sprite");
		Assert.False(other.Said("DialogWaitingForOppText"));

		BothStart(other, np);
		string first = np.playerTurn == playerTurnEnum.playerOne ? "Host" : "Joiner";
		player.Wait(0.1f);
		Assert.Equal(first, np.gameStateText.text);
		other.Ask("wait 1;show gameStateText", "gameStateText: \"" + first + "\"");
	}

	[Fact]
	public void AWholeGameAlternatesTurnsAndEndsWithAWinHereAndALossThere()
	{
		using var other = Connected(out var np);
		BothStart(other, np);
		int exper = scoreManager.Instance.Exper, coins = scoreManager.Instance.Coins;
		if (np.playerTurn == playerTurnEnum.playerOne)
		{
			Shoot(np, "K9Q9");
			Until(() => np.playerTurn == playerTurnEnum.playerTwo);
		}
		Win(other, np);
		Assert.Equal("caseBlastMark", Tile("R9C9").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("caseBlastMarkHit", Tile("K1Q1").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(("You win!", 1), (DialogWinLose.Instance.winLoseText.text, PlayerPrefs.GetInt("vctrlm")));
		Assert.Equal((exper + 1, coins + 1), (scoreManager.Instance.Exper, scoreManager.Instance.Coins));
		other.Ask("show WinLoseText;show R1C1;show K9Q9", "K9Q9: sprite caseBlastMark ");
		Assert.True(other.Said("WinLoseText: \"You lose!\""));
		Assert.True(other.Said("R1C1: sprite caseBlastMarkHit"));
	}

	[Fact]
	public void RevengeAskedHereAndAcceptedThereStartsANewGameOnBoth()
	{
		using var other = Connected(out var np);
		BothStart(other, np);
		if (np.playerTurn == playerTurnEnum.playerOne)
		{
			Shoot(np, "K9Q9");
			Until(() => np.playerTurn == playerTurnEnum.playerTwo);
		}
		Win(other, np);
		player.Command("click DialogWinLoseClose");
		player.Command("click BoutonRevanche");
		Assert.True(interfaceMulti.Instance.revengeAnswer.activeInHierarchy);
		other.Ask("wait 1;click DialogWinLoseClose;show RevengeBT", "RevengeBT: [button]");
		other.Send("click RevengeBT");
		Until(() => Engine.ActiveScene == "restartintermediate");
		Until(() => Engine.ActiveScene == "localMultiGame" && MatchController.Instance.playersArePresent);
		Assert.Equal((81, false), (netplateau.Instance.Conteneur2.transform.childCount, DialogWaitingForOpp.Instance.DialogBox.activeSelf));
		Assert.True(other.Said("[scene restartintermediate loaded]"));
		other.Ask("wait 0.6;show DialogWaitingForOpp;show K9Q9", "K9Q9: sprite");
		Assert.False(other.Said("DialogWaitingForOppText"));
	}

	[Fact]
	public void TheOneWhoLeavesGoesHomeAndTheOtherWinsByDisconnection()
	{
		using var other = Connected(out _);
		other.Send("click BoutonRetour");
		Until(() => DialogHasLeft.Instance.isVisible);
		Until(() => other.Said("[scene MainMenu loaded]"));
		player.Command("click DialogHasLeftClose");
		Until(() => DialogWinLose.Instance.isVisible);
		Assert.Equal(("You win!", 1, 1), (DialogWinLose.Instance.winLoseText.text, PlayerPrefs.GetInt("vctr"), PlayerPrefs.GetInt("vctrlm")));
	}

	// ---- the rules on this path, this copy hosting alone ----

	/// <summary>localMultiGame as host with no one joining: its own player spawned, and the boards drawn.</summary>
	netplateau HostAlone(bool boards = true)
	{
		player = Fresh.Scene("localMultiGame");
		PersistentManagerScript.Instance.startGameAsHost = true;
		Until(() => MatchController.Instance.playerIsOnLocal != null);
		var np = netplateau.Instance;
		if (boards) { np.Plateaux(np.Conteneur1); np.Plateaux(np.Conteneur2); Fresh.Frames(1); }
		return np;
	}

	static netPlayer Me => MatchController.Instance.playerIsOnLocal;

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PlayerInfoAndLayoutReachTheBoardMappedToTheEnemyGridButNotTheirOwnEcho(bool echo)
	{
		var np = HostAlone();
		string id = echo ? np.matchId : "another match";
		Me.CallCmdSendPlayerInfo(id, "Bob", 3);
		Me.CallCmdSendUnitPlacement(id, "VBL_2d|VTB_2d", "R3C4|R6C6", "1|0");
		Fresh.Frames(3);
		var vbl = GameObject.Find("VBL_2d").GetComponent<abUnits>();
		Assert.Equal((echo ? "Opponent" : "Bob", echo ? null : "rank3", !echo, !echo), (np.oppNickName, np.player2Img.GetComponent<Image>().sprite?.name, np.remoteUnitsOK, vbl.isLeftOriented));
		Assert.Equal(!echo, (Vector2)vbl.transform.position == (Vector2)GameObject.Find("K3Q4").transform.position + new Vector2(0, 0.15f));
		Assert.Equal(echo ? "VTB_2d_C" : "K6Q6", GameObject.Find("VTB_2d").GetComponent<abUnits>().unitCasePostion);
	}

	[Theory]
	[InlineData(playerTurnEnum.playerOne, "K3Q4", "R3C4")] // this side's shot comes back: the enemy grid
	[InlineData(playerTurnEnum.playerTwo, "R3C4", "K3Q4")] // the other's shot at its K3Q4: this side's R3C4
	public void AShotLandsOnTheGridOfTheSideBeingShotAt(playerTurnEnum turn, string hit, string spared)
	{
		var np = HostAlone();
		np.playerTurn = turn;
		np.gameState = gameStateEnum.Playing;
		Me.CallCmdSendAttackCell("K3Q4", -1, 0, 0, 0);
		Fresh.Frames(3);
		Assert.Equal((true, false), (Tile(hit).Attacked, Tile(spared).Attacked));
	}

	[Fact]
	public void ShotsArrivingWhileOneIsResolvedAreEachResolvedAfterIt()
	{
		var np = HostAlone();
		np.playerTurn = playerTurnEnum.playerTwo;
		np.gameState = gameStateEnum.Playing;
		foreach (var square in new[] { "K3Q4", "K3Q5", "K3Q6" }) Me.CallCmdSendAttackCell(square, -1, 0, 0, 0);
		Fresh.Seconds(6f);
		Assert.Equal((true, true, true), (Tile("R3C4").Attacked, Tile("R3C5").Attacked, Tile("R3C6").Attacked));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ARevengeRequestShowsTheAskerTheWaitAndTheOtherTheButtonAndAcceptingRestarts(bool askedHere)
	{
		HostAlone(false);
		var im = interfaceMulti.Instance;
		if (askedHere) im.revanche(); else Me.CallCmdSendRevenge();
		Fresh.Frames(3);
		Assert.Equal((true, askedHere, !askedHere), (im.incomingRevengeReceived, im.revengeAnswer.activeSelf, im.revengeBT.activeSelf));
		if (askedHere) Me.CallCmdAccepRevenge(); else im.revanche();
		Fresh.Frames(3);
		Assert.Equal("restartintermediate", Engine.ActiveScene);
	}

	[Theory]
	[InlineData("mLo")] // as on the host: its own player, known as local, then the other
	[InlineData("omL")] // as on a client: the host's player, its own, then known as local
	public void TheBoardsAreDrawnOnceBothPlayersAndTheLocalOneAreKnownInEitherOrder(string order)
	{
		var np = HostAlone(false);
		var mc = MatchController.Instance;
		var me = Me;
		var other = UnityEngine.Object.Instantiate(NetworkManager.singleton.playerPrefab).GetComponent<netPlayer>();
		mc.players.Clear();
		mc.playerIsOnLocal = null;
		foreach (char step in order)
		{
			Assert.Equal(0, np.Conteneur1.transform.childCount);
			if (step == 'L') mc.OnPlayerStartedLocal(me); else mc.OnPlayerStarted(step == 'm' ? me : other);
		}
		Assert.True(mc.playersArePresent);
		Assert.Equal((other, me, other), (mc.playerIsRemote, mc.playerIsOnHost, mc.playerIsClient));
		Assert.Equal((81, 81, false), (np.Conteneur1.transform.childCount, np.Conteneur2.transform.childCount, DialogWaitingForOpp.Instance.DialogBox.activeSelf));
	}

	[Theory]
	[InlineData(false, false, gameStateEnum.GameOver, true)] // the other left after the end: no new result
	[InlineData(false, true, gameStateEnum.Playing, false)]  // this side quit
	[InlineData(true, false, gameStateEnum.Playing, false)]  // this side's own object
	public void OnlyTheOtherPlayersObjectRemovedWithoutQuittingHereShowsHasLeft(bool own, bool quitHere, gameStateEnum state, bool shown)
	{
		var np = HostAlone(false);
		np.gameState = state;
		np.thisPLayerInitQuit = quitHere;
		var other = UnityEngine.Object.Instantiate(NetworkManager.singleton.playerPrefab).GetComponent<netPlayer>();
		(own ? Me : other).OnNetworkDestroy();
		Assert.Equal(shown, DialogHasLeft.Instance.isVisible);
		if (shown) player.Command("click DialogHasLeftClose");
		Fresh.Seconds(0.5f);
		Assert.False(DialogWinLose.Instance.isVisible);
	}
}
