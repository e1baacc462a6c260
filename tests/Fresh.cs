using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new player: no objects, no scenes, and an empty PlayerPrefs file of its own.</summary>
public static class Fresh
{
	static string last;

	public static string Start()
	{
		Engine.Reset();
		if (last != null) File.Delete(last);
		string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName() + ".json");
		PlayerPrefs.FilePath = last = prefs;
		return prefs;
	}

	/// <summary>A new player started at this scene through the host, as `dotnet run --project host -- SCENE`.</summary>
	public static Player Scene(string name)
	{
		Start();
		Scenes.RegisterAll();
		Engine.LoadSceneNow(name);
		return new Player(false);
	}

	public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }
	public static void Seconds(float s) { Frames((int)System.Math.Ceiling(s / Engine.FrameTime)); }
}
