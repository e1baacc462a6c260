// Parts that several scenes hold: the score, sound, music and persistent managers, the rank-change
// panel, the two-player waiting and has-left dialogs, and dialogs with their box.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
	/// <summary>scoreManager with its inspector values: six rank bands and their reward coefficients.</summary>
	public static scoreManager ScoreManager(bool onHome)
	{
		var sm = Add<scoreManager>(Obj("scoreManager"));
		Set(sm, "onHome", onHome);
		sm.expMinVal = new[] { 0, 100, 300, 700, 1500, 3000 };
		sm.expMaxVal = new[] { 99, 299, 699, 1499, 2999, 99999 };
		sm.rewardCoef = new[] { 1, 2, 3, 4, 5, 6 };
		sm.expMaxDisplay = 3000;
		sm.tuneLoseVal = 1f;
		sm.clefWinValMultiLoc = 1;
		return sm;
	}

	public static soundManager SoundManager()
	{
		var go = Obj("soundManager");
		var sm = Add<soundManager>(go);
		sm.SFxAudioSource = Add<AudioSource>(go);
		foreach (var f in typeof(soundManager).GetFields())
			if (f.FieldType == typeof(soundManager.Sound))
				f.SetValue(sm, new soundManager.Sound { clip = new AudioClip(f.Name) });
		return sm;
	}

	public static void MusicManager()
	{
		var go = Obj("musicManager");
		var source = Add<AudioSource>(go);
		source.clip = new AudioClip("homeMusic");
		source.loop = true;
		Add<musicManager>(go).musicAudioSource = source;
	}

	public static PersistentManagerScript Persistent() { return Add<PersistentManagerScript>(Obj("PersistentManagerScript")); }

	/// <summary>The rank-change panel: hidden until a rank changes.</summary>
	public static RankChange RankPanel(GameObject canvas)
	{
		var rc = Add<RankChange>(Obj("RankChange", canvas));
		var panel = Obj("RankChangePanel", rc.gameObject, false);
		rc.rankChangePanel = panel;
		rc.oldRankImage = Image("oldRank", panel);
		rc.newRankImage = Image("newRank", panel);
		rc.rankSprites = Sprites("rank", 6);
		Button("RankChangeClose", panel, rc.Close);
		return rc;
	}

	/// <summary>The dialog shown from the start of a two-player game until the other side is there.</summary>
	public static DialogWaitingForOpp WaitingForOpp(GameObject canvas)
	{
		var waitGo = Obj("DialogWaitingForOpp", canvas);
		var wait = Add<DialogWaitingForOpp>(waitGo);
		wait.DialogBox = Obj("DialogBox", waitGo);
		Add<Animator>(wait.DialogBox);
		Text("DialogWaitingForOppText", wait.DialogBox, "Waiting for your opponent");
		wait.dots = Text("DialogWaitingForOppDots", wait.DialogBox);
		return wait;
	}

	/// <summary>The dialog telling that the other player has left, closing on the board's win by disconnection.</summary>
	public static void HasLeft(GameObject canvas, GamePlateauManager board)
	{
		var leftGo = Obj("DialogHasLeft", canvas);
		var left = Add<DialogHasLeft>(leftGo);
		left.DialogBox = Obj("DialogBox", leftGo, false);
		Add<Animator>(left.DialogBox);
		left.gameManager = board;
		Text("DialogHasLeftText", left.DialogBox, "Your opponent has left the game.");
		Button("DialogHasLeftClose", left.DialogBox, left.Close);
	}

	/// <summary>A dialog: its object stays active, its DialogBox (with an Animator) is hidden until shown.</summary>
	public static T Dialog<T>(string name, GameObject canvas, out GameObject box) where T : Dialog
	{
		var go = Obj(name, canvas);
		Add<RectTransform>(go);
		var d = Add<T>(go);
		box = Obj("DialogBox", go, false);
		Add<Animator>(box);
		d.DialogBox = box;
		return d;
	}
}
