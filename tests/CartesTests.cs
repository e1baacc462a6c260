/*
 * Tests the card screen. A fresh player opens it with set experience, coins and owned-cards
 * string, then clicks cards and the buy button while the tests read texts, tints, interactable
 * flags, coins and the stored string. OpenCartes steps one frame before any assertion, and the
 * last test restores the UI culture it changes.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Fresh;

public class CartesTests
{
	static Text Field(string name) { return GameObject.Find(name).GetComponent<Text>(); }
	static Button Card(int id) { return GameObject.Find("Card" + id).GetComponent<Button>(); }
	/// <summary>
	/// A card counts as owned when its image is tinted away from white.
	/// </summary>
	static bool Tinted(int id) { return Card(id).GetComponent<Image>().color != Color.white; }
	/// <summary>
	/// Example: Owned(3) gives places "0","0","0","6" and twelve more "0"s, so the string starts
	/// "0505056".
	/// </summary>
	static string Owned(params int[] ids) { return string.Join("5", Enumerable.Range(0, 16).Select(i => !ids.Contains(i) ? "0" : i == 0 ? "1" : (i * 2).ToString())); }

	// Cards 0-2 are of rank 0, 3-5 of rank 1; card 2 costs 1500, card 3 2000.
	static Player OpenCartes(int exper = 0, int coins = 0, string owned = null)
	{
		var player = Fresh.Scene("Cartes");
		Score.AddExper(exper);
		Score.AddCoins(coins);
		// Scores and the string are set after the scene is built but before its first frame is
		// stepped.
		if (owned != null) PlayerPrefs.SetString("poca", owned);
		Fresh.Frames(1);
		return player;
	}

	[Fact]
	public void BuyingACardTakesItsPriceAndKeepsItOwnedAfterARestart()
	{
		var player = OpenCartes(coins: 2000);
		// With 0 XP card 3 cannot be clicked, and buying card 2 leaves 2000 - 1500 = 500 coins.
		Assert.False(Card(3).interactable);
		player.Command("click Card2");
		Assert.True(DialogCartesDetails.Instance.DialogBox.activeSelf);
		Assert.Equal(("Card 3", "Intro EN 3", "Info EN 3", "Detail EN 3", "1 500"),
			(Field("CardName").text, Field("CardIntro").text, Field("CardInfo").text, Field("CardDetail").text, Field("CardPrice").text));
		player.Command("click BoutonAcheter");
		Assert.Equal(500, Score.Coins);
		Assert.True(Tinted(2));

		string prefs = PlayerPrefs.FilePath;
		PlayerPrefs.Save();
		// Save writes the purchase to the file. The path is set again after Engine.Reset, and
		// setting it drops the cached values, so the reloaded scene reads that same file.
		Engine.Reset();
		PlayerPrefs.FilePath = prefs;
		Scenes.RegisterAll();
		Engine.LoadSceneNow("Cartes");
		Fresh.Frames(1);
		Assert.Equal(new[] { false, false, true }, new[] { 0, 1, 2 }.Select(Tinted));
		player.Command("click Card2");
		Assert.False(GameObject.Find("BoutonAcheter").GetComponent<Button>().interactable);
	}

	// Card 3 needs rank 1 (100 XP), 2000 coins and not being owned.
	[Theory]
	[InlineData(100, 2000, false, true)]
	[InlineData(99, 2000, false, false)]
	[InlineData(100, 1999, false, false)]
	[InlineData(100, 2000, true, false)]
	public void BuyIsEnabledOnlyWithTheRankTheCoinsAndTheCardNotOwned(int exper, int coins, bool owned, bool enabled)
	{
		var player = OpenCartes(exper, coins, owned ? Owned(3) : null);
		Assert.Equal(exper >= 100, Card(3).interactable);
		// Called directly because a button that is not interactable ignores clicks, as happens
		// with 99 XP.
		GameObject.Find("cartesManager").GetComponent<cartesManager>().showCardDetail(3);
		Assert.Equal(enabled, GameObject.Find("BoutonAcheter").GetComponent<Button>().interactable);
	}

	// Card n is stored as n*2 ("1" for card 0) in its place of 16, joined with 5.
	[Fact]
	public void OwnedCardsStringIsReadTintedAndWrittenBack()
	{
		var player = OpenCartes(coins: 1000, owned: Owned(0, 15));
		Assert.Equal(new[] { 0, 15 }, Enumerable.Range(0, 16).Where(Tinted));
		player.Command("click Card1");
		player.Command("click BoutonAcheter");
		Assert.Equal(Owned(0, 1, 15), PlayerPrefs.GetString("poca"));
	}

	[Theory]
	[InlineData("fr-FR", "Carte 2", "Intro FR 2")]
	[InlineData("es-ES", "Carta 2", "Intro ES 2")]
	[InlineData("de-DE", "Card 2", "Intro EN 2")]
	public void DetailIsInTheDevicesLanguage(string culture, string name, string intro)
	{
		var device = CultureInfo.CurrentUICulture;
		try
		{
			// German has no text of its own and falls back to English; the culture is put back in
			// finally.
			CultureInfo.CurrentUICulture = new CultureInfo(culture);
			var player = OpenCartes();
			player.Command("click Card1");
			Assert.Equal((name, intro), (Field("CardName").text, Field("CardIntro").text));
		}
		finally { CultureInfo.CurrentUICulture = device; }
	}
}
