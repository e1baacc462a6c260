// The Cartes scene: the collection of 16 cards, their detail dialog and the purchase of a card.
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
	public static void Cartes()
	{
		var canvas = ShopScreen(out var score);

		var cards = Add<cartesManager>(Obj("cartesManager"));
		Set(cards, "scoreValues", score);
		cards.cardIdLevel = new[] { 0, 0, 0, 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 5, 5 };
		Set(cards, "cardPrice", new[] { 500, 1000, 1500, 2000, 2500, 3000, 4000, 5000, 6000, 7500, 10000, 12500, 15000, 20000, 25000, 30000 });
		cards.cardIdImages = Sprites("card", 16);
		cards.cardNamesFR = Lines("Carte"); cards.cardIntroFR = Lines("Intro FR"); cards.cardInfoFR = Lines("Info FR"); cards.cardDetailFR = Lines("Détail FR");
		cards.cardNamesEN = Lines("Card"); cards.cardIntroEN = Lines("Intro EN"); cards.cardInfoEN = Lines("Info EN"); cards.cardDetailEN = Lines("Detail EN");
		cards.cardNamesES = Lines("Carta"); cards.cardIntroES = Lines("Intro ES"); cards.cardInfoES = Lines("Info ES"); cards.cardDetailES = Lines("Detalle ES");

		var list = Obj("Cards", canvas);
		cards.cardsObj = new GameObject[16];
		for (int i = 0; i < 16; i++)
		{
			int id = i;
			var b = Button("Card" + i, list, () => cards.showCardDetail(id));
			b.GetComponent<UnityEngine.UI.Image>().sprite = cards.cardIdImages[i];
			cards.cardsObj[i] = b.gameObject;
		}

		var dialog = Dialog<DialogCartesDetails>("DialogCartesDetails", canvas, out var box);
		cards.imageCarte = Image("CardImage", box);
		cards.cardName = Text("CardName", box);
		cards.intro = Text("CardIntro", box);
		cards.info = Text("CardInfo", box);
		cards.detail = Text("CardDetail", box);
		cards.cardValue = Text("CardPrice", box);
		// The buy button buys, then closes the detail (its price and button are only set when a card is shown).
		cards.buyButton = Button("BoutonAcheter", box, () => { cards.buyCard(); dialog.Close(); }).gameObject;
		Button("FermerCarte", box, dialog.Close);
	}

	static string[] Lines(string prefix) { return Enumerable.Range(1, 16).Select(i => prefix + " " + i).ToArray(); }
}
