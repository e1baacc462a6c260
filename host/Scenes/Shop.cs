// The Shop scene (trades of MP, the video reward, the weekend offers, the in-app purchases), the
// home screen's store part, and the HomeManager counters that the Shop and Cartes scenes credit.
using ExitGames.UtilityScripts;
using Lean.Localization;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
	public static void Shop()
	{
		LeanLocalization.SetPhrase("English", "PriceLoading", "Unavailable");
		var canvas = ShopScreen(out var score);
		RankPanel(canvas);

		var shop = Add<innerShop>(Obj("innerShop"));
		var store = Add<IAPinit>(Obj("IAPinit"));

		// The scroll list: its content grows or shrinks by one block of 200.
		var view = Obj("ScrollView", canvas);
		Add<ScrollRect>(view);
		var content = Obj("Content", view);
		Add<RectTransform>(content).sizeDelta = new Vector2(0, 1000);
		shop.scrollcontainer = content;
		shop.ScrollHeight = 1000;
		shop.blocHeight = 200;

		store.bt1 = BuyButton("bt1", content, () => store.btBuy(1), out store.mp50PriceTag1, out store.LT1);
		store.bt2 = BuyButton("bt2", content, () => store.btBuy(2), out store.mp200PriceTag2, out store.LT2);
		store.bt3 = BuyButton("bt3", content, () => store.btBuy(3), out store.mp500PriceTag3, out store.LT3);
		shop.op1 = Obj("op1", content, false);
		shop.op2 = Obj("op2", content, false);
		shop.op3 = Obj("op3", content, false);
		store.bt4 = BuyButton("bt4", shop.op1, () => store.btBuy(4), out store.spe1PriceTag4, out store.LT4);
		store.bt5 = BuyButton("bt5", shop.op2, () => store.btBuy(5), out store.spe2PriceTag5, out store.LT5);
		store.bt6 = BuyButton("bt6", shop.op3, () => store.btBuy(6), out store.spe3PriceTag6, out store.LT6);
		foreach (string key in new[] { "mp5cg", "mp10kg", "mp50kg", "mp100kg" })
			ScrollButton(key, content, () => shop.mp2cur(key));
		foreach (string key in new[] { "mp5cxp", "mp2kxp" })
			ScrollButton(key, content, () => shop.mp2xpr(key));
		ScrollButton("BoutonVideo", content, shop.showVidAdd);
		shop.noAds = Obj("RemoveAdsBloc", content);
		store.bt7 = BuyButton("bt7", shop.noAds, store.noAds, out store.spe3PriceTag7, out store.LT7);
		store.noAdsButton = store.bt7.gameObject;

		// The reward animation: hidden until a trade or a video pays.
		shop.rewardAnim = Obj("RewardAnim", canvas, false);
		shop.coinsUI = Image("CoinsReward", shop.rewardAnim).gameObject;
		shop.MpUI = Image("MpReward", shop.rewardAnim).gameObject;
		shop.XpUI = Image("XpReward", shop.rewardAnim).gameObject;
		shop.rewardTxt = Text("RewardText", shop.rewardAnim);
		shop.rewardTxtGo = shop.rewardTxt.gameObject;
		foreach (var go in new[] { shop.coinsUI, shop.MpUI, shop.XpUI, shop.rewardTxtGo }) go.SetActive(false);

		var noMp = Dialog<DialogNoMp>("DialogNoMp", canvas, out var noMpBox);
		Text("NoMpText", noMpBox, "Not enough MP");
		Button("FermerNoMp", noMpBox, noMp.Close);
		var video = Dialog<DialogCartesDetails>("DialogCartesDetails", canvas, out var videoBox);
		Text("VideoText", videoBox, "Watch a video for 2 MP");
		var watch = Button("VoirVideo", videoBox, shop.vid2mp);
		watch.onClick.AddListener(video.Close);
		Button("FermerVideo", videoBox, video.Close);
	}

	/// <summary>The home screen's store part: restores owned purchases; its button is enabled only when one is owned.</summary>
	public static void HomeStore(GameObject canvas)
	{
		var store = Add<IAPinit>(Obj("IAPinit", canvas));
		store.onHome = true;
		store.restoreButton = Button("BoutonRestore", canvas, store.restoreBt);
		store.restoreButton.interactable = false;
		store.restoreText = Text("RestoreText", store.restoreButton.gameObject, "Restore purchases");
	}

	/// <summary>What the Shop and Cartes scenes share: the canvas, the managers, the home counters, the back button.</summary>
	static GameObject ShopScreen(out scoreManager score)
	{
		var canvas = Obj("Canvas");
		Add<CanvasGroup>(canvas);
		score = ScoreManager(true);
		SoundManager();
		MusicManager();
		Persistent();
		CountersHome(canvas, score);
		var back = Add<fourretout>(Obj("fourretout"));
		Button("BoutonRetour", canvas, back.letsGoBack);
		return canvas;
	}

	/// <summary>The HomeManager counters (coins, MP, experience and rank) on a screen other than the home.</summary>
	static HomeManager CountersHome(GameObject canvas, scoreManager score)
	{
		var go = Obj("HomeManager");
		var home = Add<HomeManager>(go);
		Set(home, "scoreValues", score);
		home.connexion = Add<internetwificonnect>(go);
		home.canvasGroup = canvas.GetComponent<CanvasGroup>();
		home.SmScLd = Obj("SimpleSceneLoad");
		home.SmScLd.tag = "SimpleSceneLoad";
		Add<SimpleSceneLoad>(home.SmScLd);
		home.boutonsTest = Obj("boutonsTest", canvas, false);
		var counters = Obj("Counters", canvas);
		home.tunBarTxt = Text("CoinsText", counters);
		home.mpBarTxt = Text("MpText", counters);
		home.expBar = Add<Slider>(Obj("XpBar", counters));
		home.expBarTxt = Text("XpText", counters);
		home.rankLevel = Image("RankLevel", counters).gameObject;
		home.rankLevels = Sprites("rank", 6);
		return home;
	}

	static Button ScrollButton(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
	{
		var b = Button(name, parent, onClick);
		Add<ButtonInsideScrollList>(b.gameObject);
		return b;
	}

	// A purchase button, disabled until the store gives its price, with its price tag and default label.
	static Button BuyButton(string name, GameObject parent, UnityEngine.Events.UnityAction onClick, out Text price, out LeanLocalizedText label)
	{
		var b = ScrollButton(name, parent, onClick);
		b.interactable = false;
		price = Text("Price" + name, b.gameObject, "...");
		label = Add<LeanLocalizedText>(price.gameObject);
		label.TranslationName = "PriceLoading";
		return b;
	}
}
