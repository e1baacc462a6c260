// The game against the computer: the board (Scenes.Board) around plateau, and the computer (IaPlayer)
// with its thinking gear and its four decks of cards.
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static partial class Scenes
{
	public static void SoloGame()
	{
		Persistent();
		var pl = Add<plateau>(Obj("plateau"));
		var parts = Board(pl, typeof(Projectile));
		pl.oppNickName = "Computer";
		parts.boutonRevanche.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(parts.gameInterface.revanche);
		pl.player2Img.GetComponent<UnityEngine.UI.Image>().sprite = Sprite("avatarIA");

		var ia = Add<IaPlayer>(Obj("IaPlayer"));
		ia.gear = Image("gear", parts.canvas, Sprite("gear")).gameObject;
		ia.gear.SetActive(false);
		// Level 2 draws deck 1 or 2, the other levels deck 3 or 4; together they hold every card.
		ia.IaDeck1 = new List<int> { 11, 15, 13, 10 };
		ia.IaDeck2 = new List<int> { 9, 12, 7, 14 };
		ia.IaDeck3 = new List<int> { 0, 3, 5, 2 };
		ia.IaDeck4 = new List<int> { 1, 4, 6, 8 };
	}
}
