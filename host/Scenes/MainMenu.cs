// The home screen: counters, nickname, play buttons and their dialogs, daily gifts, weekly chests,
// rank change, sound and config buttons, the test panel, and the decor (tank, mines, drone, clouds).
using System;
using calvaVioGames;
using ExitGames.UtilityScripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
	/// <summary>
	/// Builds the whole home scene in one pass, in an order later steps depend on: the managers
	/// come first, then HomeManager wired to them, the home panel and its buttons, the store, the
	/// reward and rank panels, the dialogs, and last the decor.
	/// </summary>
	public static void MainMenu()
	{
		var cam = Add<Camera>(Obj("Main Camera", null, new Vector3(0, 0, -10)));
		cam.tag = "MainCamera";
		cam.orthographicSize = 15f;
		var events = Obj("EventSystem");
		Add<EventSystem>(events);
		Add<DragThresholdUtil>(events);

		var score = ScoreManager(true);
		var sound = SoundManager();
		MusicManager();
		Persistent();
		// MusicManager returns nothing, so its AudioSource is found by the object's name; this
		// must run after MusicManager() has created it, and the sound button below gets this
		// source.
		var music = GameObject.Find("musicManager").GetComponent<AudioSource>();

		var hmGo = Obj("HomeManager");
		var hm = Add<HomeManager>(hmGo);
		Set(hm, "scoreValues", score);
		hm.connexion = Add<internetwificonnect>(Obj("internetwificonnect"));
		hm.canPseudoChange = true;
		hm.animDelay = 0.05f;
		hm.rankLevels = Sprites("rank", 6);
		hm.boutonOn = Sprite("boutonOn");
		hm.boutonOFF = Sprite("boutonOff");
		// The scene-loader object starts inactive and is tagged "SimpleSceneLoad", the same setup
		// the Shop screens use for their own loader.
		hm.SmScLd = Obj("SmScLd", null, false);
		hm.SmScLd.tag = "SimpleSceneLoad";
		Add<SimpleSceneLoad>(hm.SmScLd);

		var daily = Add<DailyRewardManager>(Obj("DailyRewardManager"));
		// Index i is the rank tier 0 to 5, and GetRandomReward draws from minReward[i] to
		// maxReward[i] with the max included. For example, tier 3 gives 80 to 160 coins and tier 5
		// gives 150 to 300.
		daily.minReward = new[] { 20, 40, 60, 80, 100, 150 };
		daily.maxReward = new[] { 50, 80, 120, 160, 200, 300 };
		hm.tdmi = daily;
		var weekly = Add<WeeklyRewardManager>(Obj("WeeklyRewardManager"));
		var gift = Add<dailyReward>(Obj("DailyReward"));
		gift.onHomeDisplay = true;

		// ---- canvas: the home panel (its CanvasGroup is blocked while a dialog is open), then the panels and dialogs ----
		var canvas = Obj("Canvas");
		Add<RectTransform>(canvas);
		var home = Obj("Home", canvas);
		Add<RectTransform>(home);
		hm.canvasGroup = Add<CanvasGroup>(home);

		// A button whose onClick passes itself, as UiOnClick and the play buttons expect.
		GameObject SelfButton(string name, GameObject parent, Action<GameObject> onClick)
		{
			// b is declared before the call so the lambda can capture the variable itself; it
			// reads b.gameObject only at click time, after Button has returned and b has been
			// assigned.
			Button b = null;
			b = Button(name, parent, () => onClick(b.gameObject));
			Add<RectTransform>(b.gameObject);
			return b.gameObject;
		}

		hm.tunBarTxt = Text("CoinsText", home, "0");
		hm.mpBarTxt = Text("MPText", home, "0");
		hm.expBarTxt = Text("XPText", home, "0");
		hm.expBar = Add<Slider>(Obj("XPBar", home));
		hm.rankLevel = Image("RankLevel", home).gameObject;
		Add<fuckTouchForS6>(hm.rankLevel).whatToCall = "seeRank";
		Add<fuckTouchForS6>(Image("PlusCoins", home).gameObject).whatToCall = "Shop";
		Button("BoutonInfoXP", home, () => hm.showInfo(1));
		Button("BoutonInfoGold", home, () => hm.showInfo(2));
		Button("BoutonInfoMP", home, () => hm.showInfo(3));
		Button("BoutonRangs", home, hm.seeRank);
		Set(hm, "versionTxt", Text("VersionText", home, "v"));

		hm.nickNameAffiche = Text("NickName", home, "Player");
		var longPress = Add<ButtonLongPress>(hm.nickNameAffiche.gameObject);
		longPress.onLongPress.AddListener(hm.pseudoChange);
		Button("BoutonPseudo", home, hm.pseudoChange);
		Button("BoutonProfil", home, () => DialogProfil.Instance.Show());

		// Each play button hands its own GameObject to the HomeManager method it calls, through
		// SelfButton.
		SelfButton("BoutonIA", home, hm.GotoP1vsAI);
		hm.btML = SelfButton("BoutonLocalMulti", home, hm.GotoLocalP1vsP2);
		hm.btMO = SelfButton("BoutonOnline", home, hm.GotoOnlineP1vsP2);
		SelfButton("BoutonCartes", home, hm.UiOnClick);
		var shop = SelfButton("BoutonShop", home, hm.UiOnClick);
		Add<TextButtonTransition>(Text("BoutonShopTxt", shop, "Shop").gameObject);

		var config = Obj("ConfigPanel", home);
		hm.configAnim = Add<Animator>(config);
		SelfButton("BoutonsDeConfig", home, hm.UiOnClick);
		var son = SelfButton("BoutonsDeControleSon", config, hm.UiOnClick);
		var sonIcon = Add<controleButtonSon>(son);
		sonIcon.onSound = Sprite("sonOn");
		sonIcon.offSound = Sprite("sonOff");
		sonIcon.musicAudio = music;
		sonIcon.SfxAudio = sound.SFxAudioSource;
		SelfButton("BoutonRateUs", config, hm.UiOnClick);
		SelfButton("BoutonsDeControleHome", config, hm.UiOnClick);

		// Daily gifts: coins (with its countdown) and match points.
		var coinGift = Button("BoutonCadeau", home, gift.DailyRewardBtn).gameObject;
		Add<Animator>(coinGift);
		gift.dailyCnRewardUI = coinGift;
		gift.rewardText = Text("CadeauCompteur", coinGift);
		gift.openTxt1 = Text("CadeauOuvrir", coinGift, "OPEN").gameObject;
		gift.HiddenBtn = Image("CadeauCache", home).gameObject;
		gift.dailyMpRewardUI = Button("BoutonCadeauMP", home, gift.DailyMPRewardBtn, false).gameObject;
		gift.openTxt2 = Text("CadeauMPOuvrir", home, "OPEN").gameObject;

		// Weekly chests: the sign with the keys opens DialogHebdo.
		var keySign = Button("KeyRewardUI", home, () => DialogHebdo.Instance.Show()).gameObject;
		Add<Animator>(keySign);
		weekly.KeyRewardUI = keySign;
		weekly.keyRewardText = Text("KeysText", keySign, "0");
		weekly.HiddenKeysBtn = Image("HiddenKeysBtn", keySign).gameObject;
		weekly.HiddenKeysBtn.SetActive(false);
		// There are four chest images, and only Coffre0 starts active; each one's sprite is looked
		// up by the object's own name, from "Coffre0" to "Coffre3".
		weekly.coffres = new GameObject[4];
		for (int i = 0; i < 4; i++) weekly.coffres[i] = Obj("Coffre" + i, keySign, i == 0);
		foreach (var c in weekly.coffres) Add<Image>(c).sprite = Sprite(c.name);

		hm.boutonsTest = Obj("BoutonsTest", home, false);
		Button("BoutonNotif", hm.boutonsTest, hm.gotoNotif);
		Button("BoutonConsole", hm.boutonsTest, hm.showConsole);
		Add<testDPI>(hm.boutonsTest).label = Text("DpiText", hm.boutonsTest);
		Add<testchoixcase>(hm.boutonsTest);

		HomeStore(canvas);

		// The panel showing what a gift or chest gave.
		var rewarded = Obj("RewardedUI", canvas, false);
		var reward = Add<RewardController>(rewarded);
		reward.coinsTxt = Text("RewardCoins", rewarded);
		reward.xpTxt = Text("RewardXP", rewarded);
		reward.mpTxt = Text("RewardMP", rewarded);
		Button("RewardedUIClose", rewarded, reward.Close);
		gift.rewardedUI = rewarded;
		weekly.rewardedUI = rewarded;

		RankPanel(canvas);

		// ---- dialogs, each with its box and close button ----
		GameObject box;
		var ia = Dialog<DialogIA>("DialogIA", canvas, out box);
		Button("DialogIAClose", box, ia.Close);
		// Three computer levels, 0 to 2, each get a plain button and a button with cards, and both
		// kinds load SoloGame.
		for (int level = 0; level < 3; level++)
		{
			// A for loop has a single loop variable, so without this copy every button would pass
			// 3, its value after the loop; l gives each pair of buttons its own 0, 1 or 2.
			int l = level;
			Button("BoutonIA" + l, box, () => { hm.GotoP1vsAIScene(l); hm.LoadScene("SoloGame"); });
			Button("BoutonIA" + l + "Cartes", box, () => { hm.GotoP1vsAISceneWcards(l); hm.LoadScene("SoloGame"); });
		}

		var local = Dialog<DialogLocalMulti>("DialogLocalMulti", canvas, out box);
		Button("DialogLocalMultiClose", box, local.Close);
		// Host passes 1 and Join passes 0; both then load the same localMultiGame scene.
		Button("BoutonHost", box, () => { hm.GotoLocalP1vsP2Scene(1); hm.LoadScene("localMultiGame"); });
		Button("BoutonJoin", box, () => { hm.GotoLocalP1vsP2Scene(0); hm.LoadScene("localMultiGame"); });

		var ranks = Dialog<DialogRanks>("DialogRanks", canvas, out box);
		Button("DialogRanksClose", box, ranks.Close);
		// There are six reward texts, one per rank band, matching the six bands set up in
		// ScoreManager.
		hm.rewardTxt = new Text[6];
		for (int i = 0; i < 6; i++) hm.rewardTxt[i] = Text("RankReward" + i, box, "-");

		var hebdo = Dialog<DialogHebdo>("DialogHebdo", canvas, out box);
		Button("DialogHebdoClose", box, hebdo.Close);
		hebdo.tdmi = weekly;
		hebdo.hebdoTxt = new Text[5];
		for (int i = 0; i < 5; i++) hebdo.hebdoTxt[i] = Text("HebdoTxt" + i, box, "-");
		// The three chest buttons start disabled. Each lambda gets its own copy of id, so
		// Coffre1Bouton to Coffre3Bouton call HebdoRewardBtn with 0, 1 and 2.
		var chests = new Button[3];
		for (int i = 0; i < 3; i++)
		{
			int id = i;
			chests[i] = Button("Coffre" + (i + 1) + "Bouton", box, () => weekly.HebdoRewardBtn(id));
			chests[i].interactable = false;
		}
		weekly.bt1 = chests[0];
		weekly.bt2 = chests[1];
		weekly.bt3 = chests[2];
		// The Clef1 to Clef3 texts sit in the same box as the chest buttons.
		weekly.Clef1 = Text("Clef1", box);
		weekly.Clef2 = Text("Clef2", box);
		weekly.Clef3 = Text("Clef3", box);

		var quit = Dialog<DialogQuit>("DialogQuit", canvas, out box);
		Button("DialogQuitClose", box, quit.Close);
		Button("BoutonQuitter", box, quit.quitGame);

		var gold = Dialog<DialogInfoGold>("DialogInfoGold", canvas, out box);
		Button("DialogInfoGoldClose", box, gold.Close);
		var xp = Dialog<DialogInfoXP>("DialogInfoXP", canvas, out box);
		Button("DialogInfoXPClose", box, xp.Close);
		var mp = Dialog<DialogInfoMP>("DialogInfoMP", canvas, out box);
		Button("DialogInfoMPClose", box, mp.Close);
		var addMp = Dialog<DialogAddMp>("DialogAddMp", canvas, out box);
		Button("DialogAddMpClose", box, addMp.Close);
		var noMp = Dialog<DialogNoMp>("DialogNoMp", canvas, out box);
		Button("DialogNoMpClose", box, noMp.Close);
		var details = Dialog<DialogCartesDetails>("DialogCartesDetails", canvas, out box);
		Button("DialogCartesDetailsClose", box, details.Close);
		var save = Dialog<DialogGPGSaveload>("DialogGPGSaveload", canvas, out box);
		Button("DialogGPGSaveloadClose", box, save.Close);
		var loadError = Dialog<DialogGPGloadError>("DialogGPGloadError", canvas, out box);
		Button("DialogGPGloadErrorClose", box, loadError.Close);
		var video = Dialog<DialogWatchVideoAd>("DialogWatchVideoAd", canvas, out box);
		Button("DialogWatchVideoAdClose", box, video.Close);

		// The two dialogs that are not Dialog subclasses.
		var pseudoGo = Obj("DialogPseudo", canvas);
		var pseudo = Add<DialogPseudo>(pseudoGo);
		pseudo.DialogBox = Obj("DialogBox", pseudoGo, false);
		Add<Animator>(pseudo.DialogBox);
		// The nickname field lives inside the pseudo dialog but is owned by HomeManager, whose
		// ApplyNickName the OK button calls.
		hm.InputNickname = Add<InputField>(Obj("InputNickname", pseudo.DialogBox));
		Button("BoutonOkPseudo", pseudo.DialogBox, hm.ApplyNickName);
		Button("DialogPseudoClose", pseudo.DialogBox, pseudo.Close);

		var profilGo = Obj("DialogProfil", canvas);
		var profil = Add<DialogProfil>(profilGo);
		profil.DialogBox = Obj("DialogBox", profilGo, false);
		Add<Animator>(profil.DialogBox);
		Button("DialogProfilClose", profil.DialogBox, profil.Close);

		// ---- decor: the tank firing, mines exploding, a floating drone, blinking text, drifting clouds ----
		var tankGo = Obj("TankHome", null, new Vector3(-8, -6, 0));
		var tank = Add<animtankhome>(tankGo);
		var canon = Obj("Canon", tankGo);
		Add<Animator>(canon).enabled = false;
		var body = Obj("Tank", tankGo);
		Add<Animator>(body).enabled = false;
		var fires = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// The two fire sprites sit at x = 2 and x = 3 relative to the tank, at y = 1, and
			// start hidden.
			fires[i] = Obj("Fire" + i, tankGo, new Vector3(2 + i, 1, 0), false);
			Add<SpriteRenderer>(fires[i]).sprite = Sprite("fire");
		}
		var blast = Obj("ExplosionLand", null, false);
		Add<SpriteRenderer>(blast).sprite = Sprite("explosion");
		var mines = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// The three mines are placed in world space at x = 2, 6 and 10, y = -7, z = 1.
			mines[i] = Obj("Mine" + i, null, new Vector3(2 + 4 * i, -7, 1));
			Add<SpriteRenderer>(mines[i]).sprite = Sprite("mine");
		}
		// These tank fields are given by name through Set instead of being assigned directly.
		Set(tank, "explosionFire", fires);
		Set(tank, "explosionLand", blast);
		Set(tank, "LandMines", mines);
		Set(tank, "canonGO", canon);
		Set(tank, "tankGO", body);

		var drone = Obj("Drone", null, new Vector3(6, 4, 0));
		Add<SpriteRenderer>(drone).sprite = Sprite("drone");
		Add<floater>(drone);
		var blink = Add<textblink>(Text("TextBlink", home, "Choose a game").gameObject);
		// thetext points at the Text component on the same object that textblink sits on.
		blink.thetext = blink.GetComponent<Text>();

		var cloud = Obj("Nuage");
		Add<SpriteRenderer>(cloud);
		Add<RecycleGameObject>(cloud);
		Add<Obstacle>(cloud).sprites = Sprites("nuage", 3);
		var drift = Add<InstantVelocity>(cloud);
		drift.velocity = new Vector2(-5f, 0f);
		drift.GO = cloud;
		// Gravity is set to zero so the cloud does not fall and moves only by the drift velocity
		// of -5 on x.
		cloud.GetComponent<Rigidbody2D>().gravityScale = 0f;
		// The cloud becomes a prefab before it is handed to the spawner, which sits at x = 45 and
		// waits 2 to 4 between clouds.
		Engine.Prefab(cloud);
		var spawner = Add<Spawner>(Obj("Spawner", null, new Vector3(45, 0, 0)));
		spawner.prefabs = new[] { cloud };
		spawner.delayRange = new Vector2(2f, 4f);
	}
}
