using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Fresh;

/// <summary>
/// The online game (onlineMultiGame) in one copy, off the network: the other copy's messages are delivered to this
/// copy's oNetPlayer view as the relay hands them over (its [PunRPC] methods, by name).
/// </summary>
public class OnlineGameTests : IDisposable
{
	internal const string Units = "VBL_1d|VTB_1d|TRUCK_1d|TANK_1d|RL_1d|CANNON_1d";
	internal const string Cells = "R1C1|R3C1|R3C5|R5C2|R5C7|R8C5";
	// The squares those six units cover (16), as the other side names them.
	static readonly string[] Covered = { "K1Q1", "K3Q1", "K3Q2", "K3Q5", "K3Q6", "K5Q1", "K5Q2", "K5Q3", "K5Q6", "K5Q7", "K5Q8", "K8Q4", "K8Q5", "K8Q6", "K9Q4", "K7Q4" };

	public OnlineGameTests() { PhotonNetwork.Disconnect(); }
	public void Dispose() { PhotonNetwork.Disconnect(); }

	static oNetplateau Board => oNetplateau.Instance;

	/// <summary>A message from the other copy arriving at this copy's oNetPlayer.</summary>
	static void Opp(string rpc, params object[] args) { Board.onlineNetPlayer.photonView.RPC(rpc, PhotonTargets.All, args); }

	/// <summary>
	/// Both copies in the game, this one the guest (3 MP, xp XP, a saved layout): the other arrives, draws who begins,
	/// sends its name and rank; both restore the same layout and start.
	/// </summary>
	static Player InGame(bool weBegin, int xp = 0)
	{
		var player = Fresh.Scene("onlineMultiGame");
		Score.AddMPs(3);
		Score.AddExper(xp);
		PlayerPrefs.SetString("aBUserNkName", "Alice");
		PlayerPrefs.SetString("dicoUnits", Units);
		PlayerPrefs.SetString("dicoCells", Cells);
		PlayerPrefs.SetString("dicoOrientation", "0|0|0|0|0|0");
		player.Wait(1f);
		Assert.True(Shown("DialogWaitingForOpp/DialogBox"));
		Assert.Null(GameObject.Find("R1C1"));

		Opp("OppInScene");
		player.Wait(1f);
		Assert.False(Shown("DialogWaitingForOpp/DialogBox"));
		Assert.Equal((81, 81), (Board.cellsListJ1.Count, Board.cellsListJ2.Count));
		Opp("RpcWhoBegins", weBegin ? "playerTwo" : "playerOne");
		Opp("RpcSendPlayerInfo", "other", "Bob", 2);
		Assert.Equal(("Bob", "rank2"), (Board.oppNickName, Board.player2Img.GetComponent<Image>().sprite.name));

		player.Command("click BoutonRecup");
		player.Wait(1f);
		player.Command("click BoutonStart");
		Assert.Equal((2, 1), (Score.Mpoints, PlayerPrefs.GetInt("abHQbEG")));
		Assert.True(Shown("DialogIAplacing/DialogBox"));
		Opp("RpcSendUnitPlacement", "other", Units.Replace("_1d", "_2d"), Cells, "0|0|0|0|0|0");
		player.Wait(4f);
		Assert.False(Shown("DialogIAplacing/DialogBox"));
		Assert.Equal(weBegin ? gameStateEnum.Playing : gameStateEnum.Waiting, Board.gameState); // Waiting: the other's turn
		return player;
	}

	/// <summary>A shot of this copy (tapped) or of the other (delivered), then the time it takes to land.</summary>
	static void Shot(Player player, bool ours, string square)
	{
		if (ours) player.Command("tap " + square);
		else Opp("RpcSendAttackCell", square, -1, 0, 0, 0);
		player.Wait(2.5f);
	}

	// ---- a whole online game ----

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AWholeGameEndsInAWinOrALossWithTheOnlineRewards(bool win)
	{
		// The side that begins misses (one miss ends a turn), the other hits the first unit and misses, then the
		// first sinks all six and wins.
		var player = InGame(weBegin: win);
		Shot(player, win, "K9Q9");
		player.Wait(3f);
		Shot(player, !win, "K1Q1");
		Shot(player, !win, "K9Q9");
		player.Wait(3f);
		Assert.Equal(win ? playerTurnEnum.playerOne : playerTurnEnum.playerTwo, Board.playerTurn);
		foreach (var square in Covered) Shot(player, win, square);

		// Squares are named from the shooter's side: this copy's shots land on its K/Q grid, the other's on R/C.
		var sunk = GameObject.Find(win ? "K8Q5" : "R8C5").GetComponent<abCase>();
		Assert.True(sunk.Attacked && sunk.Occupied);
		Assert.True(GameObject.Find(win ? "R9C9" : "K9Q9").GetComponent<abCase>().Attacked);
		Assert.True(GameObject.Find(win ? "CANNON_2d" : "CANNON_1d").GetComponent<abUnits>().IsDestroyed);
		Assert.Equal(gameStateEnum.GameOver, Board.gameState);
		Assert.Equal(win ? "You win!" : "You lose!", T("WinLoseText"));

		player.Command("click DialogWinLoseClose");
		player.Wait(5f);
		Assert.Equal(win ? "You win!" : "You lose!", T("EndGameTitle"));
		// Win, 6 units destroyed: (20 + 9) × 2 XP, (50 + 90) × 2 coins, 5 keys; loss, 1 destroyed: (−10 + 1.5) × 2 XP
		// (none left to lose), (10 + 15) × 2 coins.
		Assert.Equal(win ? (58, 280, 5, "5") : (0, 50, 0, "0"), (Score.Exper, Score.Coins, Score.Keys, T("KeysInt")));
		Assert.Equal((win ? 1 : 0, win ? 0 : 1, 2), (PlayerPrefs.GetInt("vctrom"), PlayerPrefs.GetInt("dftsom"), Score.Mpoints));
		Assert.Equal(0, PlayerPrefs.GetInt("abHQbEG"));
	}

	// ---- opponent gone ----

	[Fact]
	public void AnOpponentSilentForTwentySecondsIsShownGoneAndClosingWinsByDisconnection()
	{
		var player = InGame(weBegin: true);
		player.Wait(45f); // no answer at all: the limit counts from 20 s, so gone at the 47 s check
		Assert.True(DialogHasLeft.Instance.isVisible);
		Assert.False(Shown("BoutonRetour"));

		player.Command("click DialogHasLeftClose");
		player.Wait(1f);
		Assert.Equal("You win!", T("WinLoseText"));
		Assert.Equal((40, 5, 1), (Score.Exper, Score.Keys, PlayerPrefs.GetInt("vctrom")));
	}

	[Fact]
	public void QuittingMidGameShowsThePenaltyThenLeavesAndTakesItAtTheNextHomeStart()
	{
		var player = InGame(weBegin: true, xp: 150);
		player.Command("click BoutonRetour");
		Assert.Equal("20", T("XpLoseAmount"));
		player.Command("click DialogQuitGameClose");
		player.Wait(1f);
		Assert.Equal(("onlineMultiGame", gameStateEnum.Playing), (Engine.ActiveScene, Board.gameState));

		player.Command("click BoutonRetour");
		player.Command("click BoutonQuitterPartie");
		Assert.True(Shown("DialogRetour/DialogBox"));
		player.Wait(1.5f);
		Assert.Equal("MainMenu", Engine.ActiveScene);
		player.Wait(1f);
		Assert.Equal((130, "130/299", 0), (Score.Exper, T("XPText"), PlayerPrefs.GetInt("abHQbEG")));
	}

	// ---- the heartbeat: asked 2 s after the start and every 11 s, checked 1 s later ----

	[Fact]
	public void AnAnswerKeepsTheOpponentForTwentySecondsUpToTheNextCheck()
	{
		var player = InGame(weBegin: true);
		player.Wait(14.5f - Time.timeSinceLevelLoad); // just after the 14 s check
		Opp("RpcPlayerIsAlive");
		player.Wait(21f); // the 25 s check: answered 10.5 s before
		Assert.False(DialogHasLeft.Instance.isVisible);
		player.Wait(1f); // the 36 s check: 21.5 s before
		Assert.True(DialogHasLeft.Instance.isVisible);
	}

	[Fact]
	public void TheOtherCopyLeavingShowsItGoneAndHidesTheRevenge()
	{
		InGame(weBegin: true);
		Opp("RpcHasLeftRoom");
		Assert.True(DialogHasLeft.Instance.isVisible);
		Assert.False(Build.Get<GameObject>(Board, "boutonRevanche").activeSelf);
	}
}
