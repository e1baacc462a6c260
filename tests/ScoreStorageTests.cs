/*
 * Checks that coins survive a save and a fresh read of the prefs file, and read as zero once the
 * stored "tune" value is altered.
 */
using UnityEngine;
using Xunit;

public class ScoreStorageTests
{
	[Fact]
	public void CoinsAreStoredAndReadBackAndATamperedCopyReadsZero()
	{
		string prefs = Fresh.Start();
		var score = new GameObject("scoreManager").AddComponent<scoreManager>();
		score.AddCoins(25);
		PlayerPrefs.Save();

		PlayerPrefs.FilePath = prefs;          // a new run reads the file again
		Assert.Equal(25, score.Coins);

		PlayerPrefs.SetInt("tune", PlayerPrefs.GetInt("tune") + 3);
		Assert.Equal(0, score.Coins);
	}
}
