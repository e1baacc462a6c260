// The online game (onlineMultiGame): the board (Scenes.Board) around oNetplateau, the link to the other copy
// (oNetPlayer on a scene PhotonView), extPhoton, IaPlayerNet for the opponent's turns, the countdown, and the
// waiting and has-left dialogs.
using UnityEngine;
using static Build;

public static partial class Scenes
{
	public static void OnlineMulti()
	{
		Persistent();
		var on = Add<oNetplateau>(Obj("oNetplateau"));
		var parts = Board(on, typeof(ProjectileOnline));
		var canvas = parts.canvas;
		Set(on, "boutonRevanche", parts.boutonRevanche);
		on.oppNickName = "Opponent";

		on.countDownGo = Obj("CountDown", canvas, false);
		on.countDownImg = Image("CountDownImg", on.countDownGo, Sprite("countDown"));
		on.countDownTxt = Text("CountDownText", on.countDownGo);

		// viewID 2: prematch's JoinBattle panel has 1, and a copy still there may get this view's RPCs.
		var link = Obj("oNetPlayer");
		Add<PhotonView>(link).viewID = 2;
		on.onlineNetPlayer = Add<oNetPlayer>(link);
		Add<extPhoton>(Obj("extPhoton"));
		Add<IaPlayerNet>(Obj("IaPlayerNet"));

		// Shown from the start until the other copy is in the scene; cancelling goes back to the search.
		var wait = WaitingForOpp(canvas);
		var back = Add<ReturnMainScene>(Obj("ReturnMainScene"));
		Button("DialogWaitingForOppCancel", wait.DialogBox, back.BackMain);

		HasLeft(canvas, on);
	}
}
