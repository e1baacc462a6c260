using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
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

	/// <summary>Frames paced to the wall clock until the condition holds: another copy or the relay answers between frames.</summary>
	public static void Until(Func<bool> condition, double seconds = 30)
	{
		var clock = Stopwatch.StartNew();
		while (!condition())
		{
			Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
			Engine.Step();
			Thread.Sleep(20);
		}
	}

	public static scoreManager Score => scoreManager.Instance;
	public static string T(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	public static bool Shown(string name) { return GameObject.Find(name) != null; }
	public static bool Open(string dialog) { return Shown(dialog + "/DialogBox"); }
}

/// <summary>Another copy of the program (--realtime, a prefs file of its own), fed commands; what it prints is kept.</summary>
public sealed class OtherCopy : IDisposable
{
	readonly Process process;
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName() + ".json");
	readonly StringBuilder output = new StringBuilder();
	int from;

	/// <summary>Starts it with these PlayerPrefs (none if null) and further arguments, then sends the commands.</summary>
	public OtherCopy(string commands, string prefsJson, params string[] args)
	{
		if (prefsJson != null) File.WriteAllText(prefs, prefsJson);
		var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
		{ RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		foreach (var a in new[] { typeof(Program).Assembly.Location, "--realtime", "--prefs", prefs }.Concat(args)) start.ArgumentList.Add(a);
		process = Process.Start(start);
		process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
		process.BeginOutputReadLine();
		process.BeginErrorReadLine();
		Send(commands);
	}

	/// <summary>Commands, a line each or separated by ';'.</summary>
	public void Send(string commands)
	{
		process.StandardInput.Write(commands.Replace(";", "\n") + "\n");
		process.StandardInput.Flush();
	}

	/// <summary>Whether the copy printed this since the last Ask.</summary>
	public bool Said(string text) { lock (output) return output.ToString().IndexOf(text, from, StringComparison.Ordinal) >= 0; }

	public void Ask(string commands, string answer)
	{
		lock (output) from = output.Length;
		Send(commands);
		Fresh.Until(() => Said(answer));
	}

	public void Dispose()
	{
		process.Kill();
		process.WaitForExit();
		process.Dispose();
		File.Delete(prefs);
	}
}
