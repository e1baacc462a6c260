// The LAN game (localMultiGame): the board (Scenes.Board) around netplateau, UNET's manager with its
// discovery and the netPlayer prefab, the joining side's broadcast listener, MatchController,
// IaPlayerNet for the opponent's turns, interfaceMulti's revenge buttons, the waiting and has-left
// dialogs; and the pause between two LAN games (restartintermediate).
using UnityEngine;
using UnityEngine.Networking;
using static Build;

public static partial class Scenes
{
	public static void LocalMultiGame()
	{
		Persistent();

		// ---- network: the manager (kept across loads) with its discovery, the player prefab ----
		var managerGo = Obj("Network Manager custom");
		var manager = Add<NetManagerCustom>(managerGo);
		manager.discovery = Add<NetworkDiscovery>(managerGo);
		manager.networkPort = 7787;
		var player = Obj("netPlayer");
		Add<netPlayer>(player);
		manager.playerPrefab = Engine.Prefab(player);
		Add<broadcastClient>(Obj("ClientBroadcaster"));
		var match = Add<MatchController>(Obj("MatchController"));

		// ---- the board ----
		var np = Add<netplateau>(Obj("netplateau"));
		var parts = Board(np, typeof(ProjectileNetwork));
		var canvas = parts.canvas;
		np.matchController = match;
		np.NetworkManagerGameObject = managerGo;
		np.oppNickName = "Opponent";
		parts.gameInterface.multiPlayerGame = true;
		Add<IaPlayerNet>(Obj("IaPlayerNet"));

		// ---- revenge: the end screen's button asks or accepts; the other side's answer ----
		var im = Add<interfaceMulti>(Obj("interfaceMulti"));
		im.matchController = match;
		im.NetworkManagerGameObject = managerGo;
		var revanche = parts.boutonRevanche.GetComponent<UnityEngine.UI.Button>();
		revanche.onClick.RemoveAllListeners();
		revanche.onClick.AddListener(im.revanche);
		Set(np, "boutonRevanche", parts.boutonRevanche);
		im.revengeBT = Button("RevengeBT", parts.endGame, im.revanche, false).gameObject;
		Text("RevengeBTText", im.revengeBT, "Your opponent wants a revenge: accept");
		im.revengeAnswer = Text("RevengeAnswer", parts.endGame, "Waiting for your opponent's answer...").gameObject;
		im.revengeAnswer.SetActive(false);

		// ---- dialogs: waiting (shown from the start), opponent has left ----
		WaitingForOpp(canvas);

		HasLeft(canvas, np);
	}

	/// <summary>Between two LAN games: Interlude drops the network and loads localMultiGame again.</summary>
	public static void RestartIntermediate()
	{
		Add<Interlude>(Obj("Interlude"));
	}
}
