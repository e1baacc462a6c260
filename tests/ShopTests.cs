/*
 * Drives the Shop scene through Fresh and checks what each action credits: the video MP reward, MP
 * traded for coins or XP, the weekend offer and list height, shown prices and paid purchases.
 * These tests count from 50 coins and 0 MP. Tests that turn paid purchases on undo it in a finally
 * block through ForgetPurchases.
 */
using System;
using System.Linq;
using System.Reflection;
using Stores;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Fresh;

public class ShopTests
{
	/// <summary>
	/// GameObject.Find returns null for a missing name, so a missing object fails the test with a
	/// NullReferenceException here.
	/// </summary>
	static T Script<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	static Player OpenShop()
	{
		var player = Fresh.Scene("Shop");
		// The shop reads its prefs during this frame: the weekend test stores RemoveAds between
		// loading the scene and this step, and the list changes.
		Fresh.Frames(1);
		return player;
	}

	[Fact]
	public void VideoRewardCreditsTwoMp()
	{
		var player = OpenShop();
		player.Command("click BoutonVideo");
		player.Command("click VoirVideo");
		Assert.Equal(2, Score.Mpoints);
		Assert.Equal("+2", Script<Text>("RewardText").text);
		Assert.True(Shown("MpReward"));
	}

	[Fact]
	public void TradingMpPaysWhenItSufficesAndOtherwiseOpensNoMp()
	{
		var player = OpenShop();
		player.Command("click mp10kg");
		Assert.True(Shown("DialogNoMp/DialogBox"));
		// Without MP the trade opens the dialog and the coins stay at the starting 50.
		Assert.Equal(50, Score.Coins);

		Score.AddMPs(40);
		player.Command("click mp10kg");
		// Worked case: 0 + 40 MP, and the trade leaves 5, so it costs 35 MP and credits 10000
		// coins on top of 50.
		Assert.Equal((10050, 5), (Score.Coins, Score.Mpoints));
		Assert.Equal("+10000", Script<Text>("RewardText").text);
		player.Wait(3f);
		Assert.False(Shown("RewardAnim"));
	}

	// Enough MP for exactly one trade: paid once, then the dialog for the second try (not for free ones).
	[Theory]
	[InlineData("mp5cxp", 50, 0, 500)]
	[InlineData("mp1kg", 0, 0, 0)]
	public void TradeTable(string key, int cost, int coins, int xp)
	{
		OpenShop();
		var shop = Script<innerShop>("innerShop");
		Score.AddMPs(cost);
		// Keys ending in xp go through mp2xpr, the rest through mp2cur; for mp5cxp, 50 MP buys 500
		// XP and no coins.
		if (key.EndsWith("xp")) shop.mp2xpr(key); else shop.mp2cur(key);
		Assert.Equal((50 + coins, xp, 0), (Score.Coins, Score.Exper, Score.Mpoints));
		Assert.False(Shown("DialogNoMp/DialogBox"));
		if (key.EndsWith("xp")) shop.mp2xpr(key); else shop.mp2cur(key);
		// MP is now 0, so the dialog shows only for a trade that costs something; mp1kg costs
		// nothing and passes again.
		Assert.Equal(cost > 0, Shown("DialogNoMp/DialogBox"));
	}

	// The day is read from the machine clock, so this checks the branch of today.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void WeekendOfferAndRemoveAdsResizeTheList(bool removeAdsStored)
	{
		Fresh.Scene("Shop");
		if (removeAdsStored) PlayerPrefs.SetInt("RemoveAds", 1);
		Fresh.Frames(1);
		bool weekend = DateTime.Now.DayOfWeek == DayOfWeek.Saturday || DateTime.Now.DayOfWeek == DayOfWeek.Sunday;
		int offers = (Shown("op1") ? 1 : 0) + (Shown("op2") ? 1 : 0) + (Shown("op3") ? 1 : 0);
		Assert.Equal(weekend ? 1 : 0, offers);
		Assert.Equal(!removeAdsStored, Shown("RemoveAdsBloc"));
		// Worked case: base height 1000, plus 200 for a weekend offer, minus 200 when RemoveAds
		// hides its block; a weekday with RemoveAds stored gives 800.
		Assert.Equal(1000 + (weekend ? 200 : 0) - (removeAdsStored ? 200 : 0), Script<RectTransform>("Content").sizeDelta.y);
	}

	// The offer by date, run on the shop's own day fields (Start reads them from the machine clock).
	[Theory]
	[InlineData("2026-01-03", "op3")]
	[InlineData("2026-01-10", "op2")]
	[InlineData("2026-01-17", "op1")]
	[InlineData("2026-01-24", "op3")]
	[InlineData("2026-08-29", "op2")]
	[InlineData("2026-05-30", "op1")]
	[InlineData("2026-01-04", "op3")]
	[InlineData("2026-06-07", "op3")]   // as the Saturday before it
	[InlineData("2026-01-11", "op2")]
	[InlineData("2026-01-25", "op3")]
	[InlineData("2026-03-29", "op2")]
	[InlineData("2026-05-31", "op1")]
	public void WeekendOfferByDate(string date, string offer)
	{
		OpenShop();
		var shop = Script<innerShop>("innerShop");
		foreach (var op in new[] { shop.op1, shop.op2, shop.op3 }) op.SetActive(false);
		var day = DateTime.Parse(date);
		Build.Set(shop, "ClockInfoFromSystem", day);
		Build.Set(shop, "dayToday", day.DayOfWeek);
		typeof(innerShop).GetMethod("offreSpe", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(shop, null);
		Assert.Equal(offer, string.Join(",", new[] { "op1", "op2", "op3" }.Where(Shown)));
		// 1200 is 1000 plus the weekend offer's 200, with the RemoveAds block still shown.
		Assert.Equal(1200, Script<RectTransform>("Content").sizeDelta.y);
	}

	[Fact]
	public void PurchasesShowPricesFailUnpaidAndRemoveAdsWhenPaid()
	{
		var player = OpenShop();
		var products = new[] { ShopProductNames.GetMp50, ShopProductNames.GetMp200, ShopProductNames.GetMp500, ShopProductNames.GetRemovepub };
		Assert.Equal(products.Select(IAPManager.Instance.GetLocalizedPriceString), new[] { "bt1/Pricebt1", "bt2/Pricebt2", "bt3/Pricebt3", "bt7/Pricebt7" }.Select(n => Script<Text>(n).text));
		Assert.True(Script<Button>("bt7").interactable);
		player.Command("click bt1");
		Assert.Equal(0, Score.Mpoints);
		try
		{
			IAPManager.Instance.SetPaidForTests(true);
			player.Command("click bt7");
			Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
			Assert.False(Shown("bt7"));
			player.Command("click BoutonRetour");
			player.Wait(2f);
			// With RemoveAds owned the home screen's restore button is enabled, unlike the test
			// below where nothing is owned.
			Assert.True(Script<Button>("BoutonRestore").interactable);
		}
		finally { ForgetPurchases(); }
	}

	[Fact]
	public void HomeRestoreButtonStaysDisabledWhileNothingIsOwned()
	{
		var player = Fresh.Scene("MainMenu");
		player.Wait(2f);
		Assert.False(Script<Button>("BoutonRestore").interactable);
	}

	[Theory]
	[InlineData(1, 50, 0, 0)]
	[InlineData(2, 200, 0, 0)]
	[InlineData(3, 5000, 0, 0)]
	[InlineData(4, 1000, 50000, 200)]
	[InlineData(6, 5000, 150000, 2000)]
	public void PaidPurchaseRewardByProductValue(int item, int mp, int coins, int xp)
	{
		OpenShop();
		try
		{
			IAPManager.Instance.SetPaidForTests(true);
			// btBuy credits by product value; worked case item 4: 1000 MP, 50 + 50000 coins and
			// 200 XP.
			Script<IAPinit>("IAPinit").btBuy(item);
			Assert.Equal((mp, 50 + coins, xp), (Score.Mpoints, Score.Coins, Score.Exper));
		}
		finally { ForgetPurchases(); }
	}

	// A new player: the store stand-in answers unpaid and owns nothing again.
	static void ForgetPurchases()
	{
		IAPManager.Instance.SetPaidForTests(false);
		// Re-initializing with a callback that sets every product inactive leaves the next test
		// owning nothing.
		IAPManager.Instance.InitializeIAPManager((s, m, products) => products.ForEach(p => p.active = false));
	}
}
