// Stand-in for the Google Play Games script (sign-in, cloud save, leaderboard): never signed in here.
using UnityEngine;

public class PlayGamesScript
{
	public static PlayGamesScript Instance { get; } = new PlayGamesScript();

	public bool isAuthed => false;

	public void SaveToCloud()
	{
		Debug.Log("PlayGamesScript: not signed in to Google Play Games, nothing saved to the cloud.");
	}

	public static void AddScoreToLeaderboard(string leaderboardId, long score)
	{
		if (!Instance.isAuthed) return;
	}
}
