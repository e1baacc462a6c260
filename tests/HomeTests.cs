/*
 * Drives the main menu scene of a fresh player through commands and waits, then checks texts,
 * icons, interactable flags, scene changes, scores and stored prefs. Home builds each test's
 * start: the scene is loaded, prefs and scores are set before any frame runs, and one second is
 * played. Static state that tests change, such as Engine.Output, Application.quitRequested and
 * internetReachability, is put back in finally so it does not leak into later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Fresh;

public class HomeTests
{
	static PersistentManagerScript Kept => PersistentManagerScript.Instance;
	static bool On(string button) { return GameObject.Find(button).GetComponent<Button>().interactable; }
	static string Icon(string name) { return GameObject.Find(name).GetComponent<Image>().sprite.name; }

	/// <summary>The home screen of a returning player (this week's chests set up), after its first second.</summary>
	static Player Home(Action setup = null, bool firstRun = false)
	{
		var player = Fresh.Scene("MainMenu");
		// Leaving these keys unset makes the menu treat the player as new, which grants the 50
		// first-run coins and switches sound on.
		if (!firstRun) { PlayerPrefs.SetInt("nepl", 100); PlayerPrefs.SetInt("mainSFx", 1); }
		// Tests of the weekly reset set this back to 0 in their setup.
		PlayerPrefs.SetInt("wekof", 1);
		// Runs before the first frame, so the scene's start reads the values it sets.
		setup?.Invoke();
		player.Wait(1f);
		return player;
	}

	/// <summary>
	/// Used to store a gift's due time that many seconds ahead.
	/// </summary>
	static long Ticks(double secondsFromNow) { return DateTime.Now.AddSeconds(secondsFromNow).Ticks; }

	// ---- the home screen opens ----

	[Fact]
	public void FirstRunGrantsFiftyCoinsOnceAndSwitchesSoundOn()
	{
		var player = Home(firstRun: true);
		// First run shows 50 coins, no match points, 0 of the 99 XP of rank 0, and the version
		// from Application.version.
		Assert.Equal(("50", "0", "0/99", "v 1.0"), (T("CoinsText"), T("MPText"), T("XPText"), T("VersionText")));
		Assert.Equal("rank0", Icon("RankLevel"));
		Assert.True(musicManager.Instance.musicAudioSource.isPlaying);
		Assert.False(soundManager.Instance.SFxAudioSource.mute);
		Assert.Equal("on", PlayerPrefs.GetString("setsound"));

		// Going back to home and waiting again must leave 50 coins, so the grant is not repeated.
		player.Command("click BoutonsDeControleHome");
		player.Wait(1f);
		Assert.Equal(50, Score.Coins);
	}

	/// <summary>
	/// With 350 XP the band is 300 to 699. At 3500 XP the top band shows no maximum and the bar's
	/// value is capped at 3000.
	/// </summary>
	[Theory]
	[InlineData(350, "350/699", 300, 699, "rank2")]
	[InlineData(3500, "3500", 3000, 3000, "rank5")]
	public void StoredScoresShowWithTheirRankBandAndTheNickname(int xp, string text, int min, int max, string icon)
	{
		Home(() => { Score.AddExper(xp); Score.AddMPs(7); PlayerPrefs.SetString("aBUserNkName", "Zed"); });
		var bar = GameObject.Find("XPBar").GetComponent<Slider>();
		Assert.Equal((text, (float)min, (float)max, (float)Math.Min(xp, max)), (T("XPText"), bar.minValue, bar.maxValue, bar.value));
		Assert.Equal((icon, "7", "0", "Zed"), (Icon("RankLevel"), T("MPText"), T("CoinsText"), T("NickName")));
	}

	// ---- nickname ----

	[Fact]
	public void NicknameIsSavedWithReturnOrGeneratedWhenEmpty()
	{
		var player = Home();
		player.Command("click BoutonPseudo");
		Assert.True(Open("DialogPseudo"));
		player.Command("type InputNickname Bob");
		// Return confirms the dialog like the OK button.
		player.Command("key Return");
		Assert.Equal(("Bob", "Bob"), (T("NickName"), PlayerPrefs.GetString("aBUserNkName")));
		Assert.False(Open("DialogPseudo"));

		// Holding the nickname for a second opens the dialog again.
		player.Command("hold NickName 1");
		Assert.True(Open("DialogPseudo"));
		player.Command("type InputNickname");
		player.Command("click BoutonOkPseudo");
		Assert.Matches("^AB-[0-9]{12}$", T("NickName"));
		Assert.Equal(T("NickName"), PlayerPrefs.GetString("aBUserNkName"));
	}

	// ---- dialogs and navigation ----

	[Theory]
	[InlineData("BoutonIA", "DialogIA", "BoutonIA0", "SoloGame", 0, false, false)]
	[InlineData("BoutonIA", "DialogIA", "BoutonIA2Cartes", "SoloGame", 2, true, false)]
	[InlineData("BoutonLocalMulti", "DialogLocalMulti", "BoutonHost", "localMultiGame", 0, true, true)]
	[InlineData("BoutonLocalMulti", "DialogLocalMulti", "BoutonJoin", "localMultiGame", 0, true, false)]
	public void PlayChoicesStoreTheirSettingsAndLoadTheirScene(string play, string dialog, string choice, string scene, int level, bool cards, bool host)
	{
		var player = Home();
		player.Command("click " + play);
		Assert.True(Open(dialog));
		// The pressed play button shows its on sprite while its dialog is open.
		Assert.Equal("boutonOn", Icon(play));
		player.Command("click " + choice);
		Assert.Equal(scene, Engine.ActiveScene);
		// The choice's settings outlive the scene change in the persistent manager.
		Assert.Equal((level, cards, host), (Kept.IA_Level, Kept.playWithCards, Kept.startGameAsHost));
	}

	[Theory]
	[InlineData(1, "MainMenu")]
	[InlineData(2, "prematch")]
	public void OnlineNeedsTwoMatchPoints(int mp, string scene)
	{
		var player = Home(() => Score.AddMPs(mp));
		// The check is made at the click: one point keeps the menu and opens the add-points
		// dialog.
		player.Command("click BoutonOnline");
		Assert.Equal(scene, Engine.ActiveScene);
		if (mp < 2) Assert.True(Open("DialogAddMp"));
	}

	[Theory]
	[InlineData("click BoutonShop", "Shop")]
	[InlineData("click BoutonCartes", "Cartes")]
	[InlineData("tap PlusCoins", "Shop")]
	[InlineData("tap BoutonShopTxt", "Shop")]
	public void ShopAndCardsButtonsLoadTheirScene(string command, string scene)
	{
		Home().Command(command);
		Assert.Equal(scene, Engine.ActiveScene);
	}

	[Fact]
	public void RanksDialogShowsTheSixRewardRanges()
	{
		var player = Home();
		player.Command("tap RankLevel");
		Assert.True(Open("DialogRanks"));
		// The third row matches the 60 to 120 coins that the daily gift gives at rank 2 further
		// down.
		Assert.Equal(new[] { "20 - 50", "40 - 80", "60 - 120", "80 - 160", "100 - 200", "150 - 300" }, Enumerable.Range(0, 6).Select(i => T("RankReward" + i)));
		player.Command("click DialogRanksClose");
		Assert.False(Open("DialogRanks"));
		player.Command("click BoutonRangs");
		Assert.True(Open("DialogRanks"));
	}

	[Fact]
	public void InfoDialogsReplaceEachOther()
	{
		var player = Home();
		player.Command("click BoutonInfoXP");
		player.Command("click BoutonInfoGold");
		// Only the last info dialog opened stays open.
		Assert.Equal((false, true, false), (Open("DialogInfoXP"), Open("DialogInfoGold"), Open("DialogInfoMP")));
		player.Command("click BoutonInfoMP");
		Assert.Equal((false, false, true), (Open("DialogInfoXP"), Open("DialogInfoGold"), Open("DialogInfoMP")));
	}

	[Fact]
	public void ConfigPlaysItsAnimationAndRateUsOpensTheStore()
	{
		var lines = new List<string>();
		var output = Engine.Output;
		// Output is captured into a list so that the printed URL line can be checked, and it is
		// restored in finally.
		Engine.Output = lines.Add;
		try
		{
			var player = Home();
			player.Command("click BoutonsDeConfig");
			Assert.Equal("ConfigOpen", GameObject.Find("ConfigPanel").GetComponent<Animator>().lastPlayed);
			player.Command("click BoutonRateUs");
			// OpenURL prints the address rather than opening it, so the store link is found among
			// the captured lines.
			Assert.Contains("[open URL market://details?id=com.calvavio.artillerybattlefield]", lines);
		}
		finally { Engine.Output = output; }
	}

	[Fact]
	public void EscapeClosesTheOpenDialogElseAsksThenQuits()
	{
		try
		{
			var player = Home();
			player.Command("click BoutonIA");
			player.Command("click BoutonProfil");
			// One Escape closes every open dialog at once, here the AI and profile ones.
			player.Command("key Escape");
			Assert.Equal((false, false, false), (Open("DialogIA"), Open("DialogProfil"), Open("DialogQuit")));
			// With nothing open, Escape first asks to quit, and only a further Escape requests the
			// quit.
			player.Command("key Escape");
			Assert.True(Open("DialogQuit"));
			Assert.False(Application.quitRequested);
			player.Command("key Escape");
			Assert.True(Application.quitRequested);
		}
		finally { Application.quitRequested = false; }
	}

	[Theory]
	[InlineData(NetworkReachability.NotReachable, false, false)]
	[InlineData(NetworkReachability.ReachableViaCarrierDataNetwork, false, true)]
	[InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, true, true)]
	public void PlayButtonsFollowTheConnection(NetworkReachability net, bool local, bool online)
	{
		try
		{
			var player = Home();
			Application.internetReachability = net;
			// The wait lets the menu notice the new reachability. Solo play stays available
			// offline.
			player.Wait(2f);
			Assert.Equal((local, online, true), (On("BoutonLocalMulti"), On("BoutonOnline"), On("BoutonIA")));
		}
		finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
	}

	// ---- daily gifts ----

	[Fact]
	public void DailyCoinGiftCreditsTheRankTierAndStartsTheNextPeriod()
	{
		// 350 XP is rank 2, whose daily gift range is 60 to 120 coins.
		var player = Home(() => Score.AddExper(350));
		Assert.True(On("BoutonCadeau") && Shown("CadeauOuvrir"));
		player.Command("click BoutonCadeau");
		player.Wait(3f);
		Assert.InRange(Score.Coins, 60, 120);
		Assert.Equal("+" + Score.Coins, T("RewardCoins"));
		Assert.Equal(Score.Coins.ToString(), T("CoinsText"));
		// After the reward, the countdown to the next gift starts at just under a day.
		player.Wait(5f);
		Assert.False(On("BoutonCadeau"));
		Assert.Equal("23H 59min", T("CadeauCompteur"));
	}

	[Theory]
	[InlineData(7200, "^1H [0-9]{2}min$")]
	[InlineData(1800, "^29 min [0-9]+ s$")]
	[InlineData(30, "^[0-9]+ s$")]
	public void CoinGiftCountdownShowsWhenNotDue(int seconds, string pattern)
	{
		// After the one-second wait the countdown reads, for example, 1H 59min for 7200 s, 29 min
		// and some seconds for 1800 s, and only seconds for 30 s.
		Home(() => PlayerPrefs.SetString("nxtrwd", Ticks(seconds).ToString()));
		Assert.False(On("BoutonCadeau"));
		Assert.Matches(pattern, T("CadeauCompteur"));
	}

	[Fact]
	public void DailyMpGiftCreditsTwoMatchPointsOncePerPeriod()
	{
		var player = Home();
		player.Command("click BoutonCadeauMP");
		player.Wait(2f);
		Assert.Equal((2, "2", "+2"), (Score.Mpoints, T("MPText"), T("RewardMP")));
		Assert.False(Shown("BoutonCadeauMP"));
		// The next MP gift is due about a day later.
		Assert.True(DateTime.Now.AddHours(23.9).Ticks < long.Parse(PlayerPrefs.GetString("nxtmprwd")));
	}

	// ---- weekly chests ----

	[Theory]
	[InlineData(9, false, false, false, "Coffre0")]
	[InlineData(10, true, false, false, "Coffre1")]
	[InlineData(25, true, true, false, "Coffre2")]
	[InlineData(30, true, true, true, "Coffre3")]
	public void ChestButtonsOpenFromTenTwentyAndThirtyKeys(int keys, bool c1, bool c2, bool c3, string look)
	{
		var player = Home(() => Score.AddKeys(keys));
		Assert.Equal(keys.ToString(), T("KeysText"));
		// The chest picture follows how many chests the keys reach: 9 keys show Coffre0 and 30
		// show Coffre3.
		Assert.True(Shown(look));
		player.Command("click KeyRewardUI");
		Assert.Equal((c1, c2, c3), (On("Coffre1Bouton"), On("Coffre2Bouton"), On("Coffre3Bouton")));
	}

	/// <summary>
	/// Chests are opened at rank 0 with 35 keys. Chest k costs 10(k+1) keys, so 25, 15 or 5 are
	/// left. Coin and XP upper bounds are exclusive and MP bounds are inclusive.
	/// </summary>
	[Theory]
	[InlineData(0, 240, 480, 0, 0, 0, 0)]
	[InlineData(1, 480, 960, 55, 81, 0, 0)]
	[InlineData(2, 720, 1440, 82, 122, 2, 7)]
	public void OpeningAChestTakesItsKeysAndCreditsItsRewards(int chest, int coinMin, int coinMax, int xpMin, int xpMax, int mpMin, int mpMax)
	{
		var player = Home(() => Score.AddKeys(35));
		player.Command("click KeyRewardUI");
		player.Command("click Coffre" + (chest + 1) + "Bouton");
		player.Wait(2f);
		Assert.Equal(35 - 10 * (chest + 1), Score.Keys);
		Assert.InRange(Score.Coins, coinMin, coinMax - 1);
		// Max keeps the range valid for chest 0, which gives no XP.
		Assert.InRange(Score.Exper, xpMin, Math.Max(xpMin, xpMax - 1));
		Assert.InRange(Score.Mpoints, mpMin, mpMax);
		Assert.False(Shown("KeyRewardUI"));
		Assert.Equal(1, PlayerPrefs.GetInt("wekofopn"));
	}

	[Theory]
	[InlineData(null)]
	[InlineData(-7)]   // a chest opened a week ago
	[InlineData(0)]    // a chest opened today
	public void KeysResetOnlyAtTheStartOfAWeek(int? chestOpenedDaysAgo)
	{
		Home(() =>
		{
			Score.AddKeys(15);
			PlayerPrefs.SetInt("wekof", 0);
			if (chestOpenedDaysAgo is int days) { PlayerPrefs.SetInt("wekofopn", 1); PlayerPrefs.SetString("wekofopnday", DateTime.Now.AddDays(days).ToString("yyyyMMdd")); }
		});
		// Keys reset only on a Monday, and only if no chest was opened today. Run on any other
		// day, every case keeps 15 keys and the flag at 0.
		bool newWeek = DateTime.Now.DayOfWeek == DayOfWeek.Monday && chestOpenedDaysAgo != 0;
		Assert.Equal(newWeek ? 0 : 15, Score.Keys);
		Assert.Equal(newWeek ? 1 : 0, PlayerPrefs.GetInt("wekof"));
		// The chest panel shows on a new week or when no opening is stored, so on days other than
		// Monday a chest opened a week ago hides it.
		Assert.Equal(newWeek || chestOpenedDaysAgo == null, Shown("KeyRewardUI"));
	}

	[Fact]
	public void HebdoDialogShowsTheChestRangesOfThePlayersRank()
	{
		var player = Home(() => Score.AddExper(350));
		player.Command("click KeyRewardUI");
		Assert.True(Open("DialogHebdo"));
		// The three coin ranges are three times those of rank 0 in the chest test above; two more
		// ranges follow.
		Assert.Equal(new[] { "720 - 1440", "1440 - 2880", "2160 - 4320", "165 - 244", "247 - 366" }, Enumerable.Range(0, 5).Select(i => T("HebdoTxt" + i)));
	}

	// ---- rank change, quit penalty ----

	[Theory]
	[InlineData(90, 20, "rank0", "rank1", "rankUpgrade")]
	[InlineData(110, -20, "rank1", "rank0", "rankDowngrade")]
	public void CrossingABandEdgeShowsTheRankChange(int xp, int change, string from, string to, string sound)
	{
		var player = Home(() => Score.AddExper(xp));
		Assert.False(Shown("RankChangePanel"));
		// Called directly to move XP across the 100 edge: 90 + 20 is 110, and 110 - 20 is 90.
		if (change > 0) Score.animAdd(change, "expr"); else Score.animRem(-change, "expr");
		player.Wait(2f);
		Assert.Equal((from, to, to), (Icon("oldRank"), Icon("newRank"), Icon("RankLevel")));
		Assert.Equal(sound, soundManager.Instance.SFxAudioSource.lastOneShot.name);
		player.Command("click RankChangeClose");
		Assert.False(Shown("RankChangePanel"));
	}

	[Theory]
	[InlineData(55)]
	[InlineData(2)]
	public void QuittingAGameEarlyCostsTwentyXpAtTheNextStartOnce(int level)
	{
		var player = Home(() => { Score.AddExper(150); PlayerPrefs.SetInt("abHQbEG", 1); PlayerPrefs.SetInt("abHQbEGLvl", level); });
		player.Wait(2f);
		// 150 less 20 is 130, inside the 100 to 299 band. Both stored flags are cleared whatever
		// level was stored.
		Assert.Equal((130, "130/299"), (Score.Exper, T("XPText")));
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("abHQbEG"), PlayerPrefs.GetInt("abHQbEGLvl")));
		player.Command("click BoutonsDeControleHome");
		player.Wait(1f);
		// Returning home and waiting again keeps 130, so the penalty is taken once.
		Assert.Equal(130, Score.Exper);
	}

	// ---- sound ----

	[Fact]
	public void SoundButtonMutesAndUnmutesMusicAndEffects()
	{
		// A first run switches sound on, so the first click mutes.
		var player = Home(firstRun: true);
		var music = musicManager.Instance.musicAudioSource;
		var effects = soundManager.Instance.SFxAudioSource;
		player.Command("click BoutonsDeControleSon");
		Assert.Equal((true, true, "off", "off"), (music.mute, effects.mute, PlayerPrefs.GetString("setsound"), Kept.muteState));
		player.Command("click BoutonsDeControleSon");
		Assert.Equal((false, false, "on", "on"), (music.mute, effects.mute, PlayerPrefs.GetString("setsound"), Kept.muteState));
	}

	[Theory]
	[InlineData(0, null)]
	[InlineData(1, "tick")]
	public void EffectsPlayOnlyWithMainSfxOn(int mainSfx, string played)
	{
		var player = Home(() => PlayerPrefs.SetInt("mainSFx", mainSfx));
		// Cleared so that only a sound played by the click below is seen.
		soundManager.Instance.SFxAudioSource.lastOneShot = null;
		player.Command("click BoutonsDeConfig");
		Assert.Equal(played, soundManager.Instance.SFxAudioSource.lastOneShot?.name);
	}

	// ---- decor ----

	[Fact]
	public void TankFiresMinesExplodeAndDecorMoves()
	{
		var player = Home();
		player.Wait(1.5f);
		Assert.True(Shown("Fire0") || Shown("Fire1"));
		var blast = GameObject.Find("ExplosionLand").transform.position;
		// The blast lands at one of three fixed x positions.
		Assert.Contains(blast.x, new[] { 2f, 6f, 10f });
		var drone = GameObject.Find("Drone").transform.position.y;
		var colour = GameObject.Find("TextBlink").GetComponent<Text>().color;
		player.Wait(0.5f);
		Assert.NotEqual(drone, GameObject.Find("Drone").transform.position.y);
		Assert.NotEqual(colour, GameObject.Find("TextBlink").GetComponent<Text>().color);
	}

	[Fact]
	public void CloudsDriftAndAreReusedOnceOffScreen()
	{
		var player = Home();
		player.Wait(5f);
		var cloud = GameObject.Find("Nuage(Clone)").transform;
		float x = cloud.position.x;
		player.Wait(1f);
		// The cloud moves 5 units left per second, compared to one decimal place.
		Assert.Equal(x - 5f, cloud.position.x, 1);
		player.Wait(60f);
		var pool = GameObject.Find("NuageObjectPool").transform;
		// Clouds that leave the screen go back to the pool, which ends up holding between 3 and 10
		// of them.
		Assert.InRange(pool.childCount, 3, 10);   // 15 or more clouds spawned in that minute
		Assert.Same(pool, cloud.parent);
	}

	// ---- rules ----

	[Theory]
	[InlineData(99, 0)]
	[InlineData(100, 1)]
	[InlineData(699, 2)]
	[InlineData(700, 3)]
	[InlineData(2999, 4)]
	[InlineData(3000, 5)]
	public void RankBands(int xp, int rank)
	{
		// Each pair of rows sits on either side of a band edge: 100, 700 and 3000. The 300 edge is
		// checked by the stored-scores test.
		Home(() => Score.AddExper(xp));
		Assert.Equal(rank, Score.getRankCoef());
	}

	[Fact]
	public void TamperedXpReadsZeroAndTamperedMpTheLowerCopy()
	{
		Home(() => { Score.AddExper(40); Score.AddMPs(6); });
		// Corrupting the stored XP makes it read 0.
		PlayerPrefs.SetString("khobr", "FF");
		// Raising one MP copy by 20 still reads 6, because the lower copy is used.
		PlayerPrefs.SetInt("mspo", PlayerPrefs.GetInt("mspo") + 20);
		Assert.Equal((0, 6), (Score.Exper, Score.Mpoints));
		// Lowering the other copy by 14 brings the value read down to 4.
		PlayerPrefs.SetInt("mohem", PlayerPrefs.GetInt("mohem") - 14);
		Assert.Equal(4, Score.Mpoints);
	}

	[Fact]
	public void DialogCloseHidesTheBoxAfterItsAnimationUnlessShownAgain()
	{
		var player = Home();
		var dialog = DialogIA.Instance;
		// A fade-out close with an animator controller makes closing wait for the animation.
		dialog.CloseAnimation = eCloseAnimation.FadeOut;
		dialog.RuntimeAnimatorController = new RuntimeAnimatorController();
		player.Command("click BoutonIA");
		// While a dialog is open, the menu behind it stops taking clicks.
		Assert.False(HomeManager.Instance.canvasGroup.blocksRaycasts);
		player.Command("click DialogIAClose");
		Assert.True(HomeManager.Instance.canvasGroup.blocksRaycasts);
		// The box stays open while the FadeOut animation plays and is hidden half a second later.
		Assert.True(Open("DialogIA"));
		Assert.Equal("FadeOut", dialog.DialogBox.GetComponent<Animator>().lastPlayed);
		player.Wait(0.5f);
		Assert.False(Open("DialogIA"));

		player.Command("click BoutonIA");
		player.Command("click DialogIAClose");
		// Showing the dialog again 0.2 s after closing cancels the pending hide, so it is still
		// open after 0.5 s.
		player.Wait(0.2f);
		player.Command("click BoutonIA");
		player.Wait(0.5f);
		Assert.True(Open("DialogIA"));
	}
}
