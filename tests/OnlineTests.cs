using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Fresh;

/// <summary>The online search (prematch) through a relay of this test run's own.</summary>
public class OnlineTests : IDisposable
{
	static readonly int port = FreePort();

	static int FreePort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int free = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return free;
	}

	public OnlineTests()
	{
		PhotonNetwork.Disconnect();
		PhotonRelay.Port = port;
		PhotonRelay.Program = typeof(Program).Assembly.Location;
	}

	public void Dispose() { PhotonNetwork.Disconnect(); }

	static matchmacking Search => matchmacking.m_Instance;
	static bool On(string button) { return GameObject.Find(button).GetComponent<Button>().interactable; }
	static string Slot(JoinBattle jb, int i) { return jb.img[i].sprite.name; }

	/// <summary>Prematch, connected, after a click on the battle button: alone in the room it opened.</summary>
	static Player Searching()
	{
		var player = Fresh.Scene("prematch");
		Until(() => PhotonNetwork.connected);
		player.Command("click BtnBattle");
		Until(() => PhotonNetwork.inRoom);
		return player;
	}

	/// <summary>The accept panel, shown when a second player arrives in the room this copy opened (the master).</summary>
	static JoinBattle AcceptStep(out Player player)
	{
		player = Searching();
		PhotonNetwork.room.PlayerCount = 2; // the relay's news of the arrival
		Search.OnPhotonPlayerConnected(new PhotonPlayer(2));
		return Search.joinBattle;
	}

	/// <summary>Another copy of the program in prematch, on this test run's relay.</summary>
	static OtherCopy InPrematch(string commands, string prefsJson = null) { return new OtherCopy(commands, prefsJson, "--photon-port", port.ToString(), "prematch"); }

	// ---- connect and search ----

	[Fact]
	public void PrematchConnectsToEuAfterOneSecondThenEnablesTheBattleButton()
	{
		var player = Fresh.Scene("prematch");
		player.Wait(0.9f);
		Assert.Null(GameObject.Find("BtnBattle"));
		Until(() => PhotonNetwork.connected);
		Assert.Equal("Connected to Region : EU", GameObject.Find("RegionText").GetComponent<Text>().text);
		Assert.True(On("BtnBattle"));
		Assert.Null(GameObject.Find("ButtonBack"));
	}

	// ---- matchmacking ----

	[Fact]
	public void SearchOpensARoomForTwoWithTheGamesPropertiesThatAnotherCopyFills()
	{
		Searching();
		var room = PhotonNetwork.room;
		Assert.Equal((2, 0, 2), ((int)room.CustomProperties[RoomProperty.SearchPlayers], (int)room.CustomProperties[RoomProperty.Map], (int)room.MaxPlayers));
		Assert.True(Search.Roomcreate);
		Assert.False(Search.Roomisfull);
		Assert.Null(GameObject.Find("JoinBattle"));

		using (InPrematch("wait 2.5\nclick BtnBattle\nwait 30\n"))
		{
			Until(() => Search.Roomisfull, 30);
			Assert.Equal((2, 2), (PhotonNetwork.room.PlayerCount, Search.joinBattle.NbrJoinMax));
			Assert.True(Search.joinBattle.gameObject.activeSelf);
			Assert.False(Search.SearchForAGame.activeSelf);
		}
	}

	// ---- JoinBattle ----

	[Fact]
	public void AcceptStepLoadsTheGameOnceBothAcceptancesAreCounted()
	{
		var jb = AcceptStep(out var player);
		player.Wait(1.1f);
		Assert.Equal((1, "joinAccept", "joinWait"), (jb.NbrJoin, Slot(jb, 0), Slot(jb, 1)));
		Assert.InRange(jb.ProgressBar.GetComponent<Image>().fillAmount, 0.95f, 0.99f);

		jb.AcceptMaster(); // the other copy's acceptance reaching the master
		Assert.Equal((2, "joinAccept"), (jb.NbrJoin, Slot(jb, 1)));
		player.Wait(0.6f);
		Assert.Equal("onlineMultiGame", Engine.ActiveScene);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void RefusalOrTimeoutMarksTheSlotsThenResetsTheSearchAndLeaves(bool refuse)
	{
		var jb = AcceptStep(out var player);
		if (refuse)
		{
			player.Command("click BtnRefus");
			Assert.Equal(("joinRefuse", "joinWait"), (Slot(jb, 0), Slot(jb, 1)));
		}
		else
		{
			player.Wait(45.2f);
			Assert.Equal(("joinRefuse", "joinRefuse"), (Slot(jb, 0), Slot(jb, 1)));
		}
		Assert.False(jb.BtnRefus.activeSelf || jb.BtnAccept.activeSelf);
		Assert.True(PhotonNetwork.inRoom);

		player.Wait(2.1f);
		Assert.Equal(("joinWait", "joinWait", 0, 20f), (Slot(jb, 0), Slot(jb, 1), jb.NbrJoin, jb.temps));
		Assert.False(jb.gameObject.activeSelf);
		Assert.True(Search.SearchForAGame.activeSelf);
		Assert.False(PhotonNetwork.inRoom || Search.Roomisfull);
		Assert.Equal("prematch", Engine.ActiveScene);
	}

	// ---- oNetPlayer: the other copy's calls arriving at this copy's board ----

	[Fact]
	public void TheOtherCopysCallsArriveAtThisCopysBoard()
	{
		var player = Searching(); // this copy opens the room: the master, who draws who begins
		PlayerPrefs.SetString("dicoUnits", OnlineGameTests.Units);
		PlayerPrefs.SetString("dicoCells", OnlineGameTests.Cells);
		PlayerPrefs.SetString("dicoOrientation", "0|0|0|0|0|0");
		string prefs = "{\"aBUserNkName\":\"Bob\",\"dicoUnits\":\"" + OnlineGameTests.Units + "\",\"dicoCells\":\"" + OnlineGameTests.Cells + "\",\"dicoOrientation\":\"0|0|0|0|0|0\"}";
		using (InPrematch("wait 2.5\nclick BtnBattle\nwait 8\nclick BoutonRecup\nwait 1\nclick BoutonStart\nwait 12\ntap K1Q1\nwait 3\n"
			+ "click BoutonRetour\nclick BoutonQuitterPartie\nwait 30\n", prefs))
		{
			Until(() => oNetplateau.Instance != null && oNetplateau.Instance.cellsListJ2.Count == 81, 30); // both in the game
			var board = oNetplateau.Instance;
			Assert.True(board.isHostLocalPlayer);
			Until(() => board.oppNickName == "Bob"); // CmdSendPlayerInfo: SetOpponent
			player.Command("click BoutonRecup");
			player.Wait(1f);
			player.Command("click BoutonStart");
			Until(() => board.remoteUnitsOK, 20); // CmdSendUnitPlacement: OpponentPlacementUnits, R/C read as K/Q
			Assert.Equal(GameObject.Find("K8Q5").transform.position.x, GameObject.Find("CANNON_2d").transform.position.x);
			Assert.True(Build.Get<float>(board, "p2IsAlive") < 20f); // CmdChkPlayerStatus answered: P2SayHeIsAlive

			Until(() => board.gameState == gameStateEnum.Playing || board.playerTurn == playerTurnEnum.playerTwo);
			if (board.playerTurn == playerTurnEnum.playerOne)
			{
				Until(() => board.movingCamIncremt > 12);
				player.Command("tap K9Q9"); // a miss hands the turn over
			}
			var square = GameObject.Find("R1C1").GetComponent<abCase>();
			Until(() => square.Attacked, 20); // CmdSendAttackCell: netAttackCase, K/Q read as R/C
			Until(() => GameObject.Find("VBL_1d").GetComponent<abUnits>().IsDestroyed);
			Until(() => !Build.Get<GameObject>(board, "boutonRevanche").activeSelf, 10); // CmdHasLeftRoom: oppHasLeft
		}
	}
}
