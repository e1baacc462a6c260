// The online search (prematch): Regions connects to the EU region after 1 s and enables the battle button,
// matchmacking finds or opens a room for two, and the JoinBattle panel (a scene PhotonView observing it)
// runs the accept step before onlineMultiGame loads.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
	public static void Prematch()
	{
		var canvas = Obj("Canvas");
		Add<RectTransform>(canvas);

		// The back buttons leave the room and the connection (extPhoton), then go home.
		var back = Obj("Back");
		var leave = Add<extPhoton>(back);
		var home = Add<fourretout>(back);
		GameObject BackButton(string name, GameObject parent)
		{
			var b = Button(name, parent, leave.LeaveRoom);
			b.onClick.AddListener(home.letsGoBack);
			return b.gameObject;
		}

		var regions = Add<Regions>(Obj("Regions", canvas));
		regions.text = Text("RegionText", canvas);
		regions.ButtonBack = BackButton("ButtonBack", canvas);
		var search = Obj("SearchForAGame", canvas, false);
		regions.SearchForAGame = search;

		var mm = Add<matchmacking>(Obj("matchmacking"));
		mm.SearchForAGame = search;
		regions.BtnBattle = Button("BtnBattle", search, mm.BtnBattle);
		regions.BtnBattle.interactable = false;
		BackButton("BoutonRetour", search);

		var smScLd = Obj("SmScLd", null, false);
		smScLd.tag = "SimpleSceneLoad";
		Add<SimpleSceneLoad>(smScLd);

		// The accept panel: hidden until the room is full.
		var panel = Obj("JoinBattle", canvas, false);
		var view = Add<PhotonView>(panel);
		view.viewID = 1;
		Add<AudioSource>(panel);
		var jb = Add<JoinBattle>(panel);
		view.ObservedComponents.Add(jb);
		mm.joinBattle = jb;
		jb.SearchForAGame = search;
		jb.SmScLd = smScLd;
		jb.joinImg = new[] { Sprite("joinWait"), Sprite("joinAccept"), Sprite("joinRefuse") };
		jb.img = new[] { Image("Slot1", panel, jb.joinImg[0]), Image("Slot2", panel, jb.joinImg[0]) };
		jb.BtnAccept = Button("BtnAccept", panel, jb.AcceptBattle).gameObject;
		jb.BtnRefus = Button("BtnRefus", panel, jb.CloseAccept).gameObject;
		jb.ProgressBar = Image("ProgressBar", panel, Sprite("progress")).gameObject;

		Add<SupportLogger>(Obj("SupportLogger"));
	}
}
