// The start: Unity's host part. Registers the scene builders, loads the first scene, steps frames
// and passes the typed commands (one a line on standard input) to the scripts.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// A copy started only to run the relay standing in for the Photon cloud.
		if (args.Length == 2 && args[0] == "--photon-relay") return PhotonRelay.Run(int.Parse(args[1]));
		string scene = "MainMenu";
		bool realtime = false;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--prefs": PlayerPrefs.FilePath = args[++i]; break;
				case "--seed": UnityEngine.Random.InitState(int.Parse(args[++i])); break;
				case "--realtime": realtime = true; break;
				case "--photon-port": PhotonRelay.Port = int.Parse(args[++i]); break;
				default: scene = args[i]; break;
			}
		}
		Scenes.RegisterAll();
		var player = new Player(realtime);
		Engine.LoadSceneNow(scene);
		player.Run(Console.In);
		return 0;
	}
}
