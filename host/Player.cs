// Runs the commands: steps frames (paced to the wall clock with --realtime, where frames also go on
// between commands) and sends taps, drags, keys and text to the scripts' own handlers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Player
{
	readonly bool realtime;
	readonly Stopwatch clock = Stopwatch.StartNew();
	double nextFrameAt;

	public Player(bool realtime) { this.realtime = realtime; }

	public void Run(TextReader input)
	{
		var lines = new BlockingCollection<string>();
		var reader = new Thread(() => { string l; while ((l = input.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true };
		reader.Start();
		while (!Application.quitRequested)
		{
			string line;
			if (realtime) { if (!lines.TryTake(out line)) { if (lines.IsCompleted) break; Frame(); continue; } }
			else if (!lines.TryTake(out line, Timeout.Infinite)) break;
			if (!Command(line.Trim())) break;
		}
		Quit();
	}

	/// <summary>The game quitting: OnApplicationQuit, then PlayerPrefs written.</summary>
	public static void Quit()
	{
		Engine.Broadcast("OnApplicationQuit");
		PlayerPrefs.Save();
	}

	public void Frame()
	{
		if (realtime)
		{
			nextFrameAt = Math.Max(nextFrameAt + Engine.FrameTime, clock.Elapsed.TotalSeconds - 0.5);
			double wait = nextFrameAt - clock.Elapsed.TotalSeconds;
			if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
		}
		Engine.Step();
	}

	public void Wait(float seconds) { for (float t = 0; t < seconds - 1e-4f && !Application.quitRequested; t += Engine.FrameTime) Frame(); }

	/// <summary>Runs one command line; false to end.</summary>
	public bool Command(string line)
	{
		if (line.Length == 0 || line.StartsWith("#")) return true;
		Console.WriteLine("> " + line);
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = w.Length > 1 ? w[1] : null;
		switch (w[0])
		{
			case "quit": return false;
			case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return true;
			case "show": Show(arg); return true;
			case "net":
				Application.internetReachability = arg == "lan" ? NetworkReachability.ReachableViaLocalAreaNetwork
					: arg == "carrier" ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.NotReachable;
				return true;
			case "key":
				Input.PressKey(Enum.Parse<KeyCode>(arg, true));
				Frame();
				return true;
		}
		GameObject go = arg == null ? null : GameObject.Find(arg);
		if (go == null) { Console.WriteLine("no active object named " + arg); return true; }
		switch (w[0])
		{
			case "click":
				var button = go.GetComponent<Button>();
				if (button == null) Console.WriteLine(arg + " is not a button");
				else if (!button.interactable || !button.enabled) Console.WriteLine(arg + " is not interactable");
				else Safe(button.onClick.Invoke);
				Frame();
				break;
			case "tap": Press(go, 0f); break;
			case "hold": Press(go, float.Parse(w[2], CultureInfo.InvariantCulture)); break;
			case "drag":
				GameObject target = w.Length > 2 ? GameObject.Find(w[2]) : null;
				if (target == null) Console.WriteLine("no active object named " + (w.Length > 2 ? w[2] : ""));
				else Drag(go, target);
				break;
			case "type":
				var field = go.GetComponent<InputField>();
				if (field == null) { Console.WriteLine(arg + " is not an input field"); break; }
				Safe(() => { field.ActivateInputField(); field.text = line.Substring(line.IndexOf(arg, StringComparison.Ordinal) + arg.Length).Trim(); });
				Frame();
				break;
			default: Console.WriteLine("unknown command " + w[0]); break;
		}
		return true;
	}

	static PointerEventData Pointer(GameObject go)
	{
		var e = new PointerEventData(EventSystem.current) { position = ScreenPoint(go.transform.position), button = PointerEventData.InputButton.Left };
		e.pointerCurrentRaycast = new RaycastResult { gameObject = go };
		e.pointerEnter = go;
		Input.mousePosition = e.position;
		return e;
	}

	static Vector3 ScreenPoint(Vector3 world)
	{
		Camera cam = Camera.main;
		return cam != null ? cam.WorldToScreenPoint(world) : world;
	}

	/// <summary>Runs a handler; what it throws is logged and play goes on, as in Unity.</summary>
	static void Safe(Action handler)
	{
		try { handler(); }
		catch (Exception e) { UnityEngine.Debug.LogException(e); }
	}

	/// <summary>Calls the handler on the first object up from go that has one, as Unity's event system does.</summary>
	static GameObject Send<T>(GameObject go, PointerEventData e, Action<T, PointerEventData> call)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			var handlers = t.gameObject.GetComponents<T>();
			if (handlers.Length == 0) continue;
			foreach (var h in handlers) if (!(h is Behaviour b) || b.isActiveAndEnabled) Safe(() => call(h, e));
			return t.gameObject;
		}
		return null;
	}

	void Press(GameObject go, float seconds)
	{
		var e = Pointer(go);
		Send<IPointerEnterHandler>(go, e, (h, d) => h.OnPointerEnter(d));
		e.pointerPress = Send<IPointerDownHandler>(go, e, (h, d) => h.OnPointerDown(d));
		Safe(() => go.GetComponent<abCase>()?.mouseDownAction());
		Input.SetMouseButton(true);
		Frame();
		Wait(seconds);
		Send<IPointerUpHandler>(go, e, (h, d) => h.OnPointerUp(d));
		if (go.activeInHierarchy) Send<IPointerClickHandler>(go, e, (h, d) => h.OnPointerClick(d));
		Input.SetMouseButton(false);
		Frame();
		Send<IPointerExitHandler>(go, e, (h, d) => h.OnPointerExit(d));
	}

	void Drag(GameObject go, GameObject target)
	{
		var e = Pointer(go);
		e.pointerPress = Send<IPointerDownHandler>(go, e, (h, d) => h.OnPointerDown(d));
		Input.SetMouseButton(true);
		Wait(0.3f);
		e.dragging = true;
		e.pointerDrag = Send<IBeginDragHandler>(go, e, (h, d) => h.OnBeginDrag(d)) ?? go;
		Vector3 from = e.position, to = ScreenPoint(target.transform.position);
		for (int i = 1; i <= 5; i++)
		{
			Vector3 p = Vector3.Lerp(from, to, i / 5f);
			e.delta = p - (Vector3)e.position;
			e.position = p;
			Input.mousePosition = p;
			Send<IDragHandler>(e.pointerDrag, e, (h, d) => h.OnDrag(d));
			Frame();
		}
		Wait(0.1f);   // the finger rests on the target a moment before it lifts
		Send<IPointerUpHandler>(go, e, (h, d) => h.OnPointerUp(d));
		Send<IDropHandler>(e.pointerDrag, e, (h, d) => h.OnDrop(d));
		Send<IEndDragHandler>(e.pointerDrag, e, (h, d) => h.OnEndDrag(d));
		e.dragging = false;
		Input.SetMouseButton(false);
		Frame();
	}

	/// <summary>Prints the scene and what each active object shows.</summary>
	public static void Show(string name)
	{
		Console.WriteLine("scene " + Engine.ActiveScene);
		IEnumerable<GameObject> roots = name == null
			? Engine.AllObjects.Where(g => g.transform.parent == null)
			: new[] { GameObject.Find(name) }.Where(g => g != null);
		foreach (var root in roots) ShowTree(root, 0);
	}

	static void ShowTree(GameObject go, int depth)
	{
		if (!go.activeInHierarchy) return;
		var parts = new List<string>();
		var text = go.GetComponent<Text>();
		if (text != null && text.enabled) parts.Add("\"" + text.text + "\"" + (text.color != Color.white ? " " + Colour(text.color) : ""));
		var button = go.GetComponent<Button>();
		if (button != null) parts.Add(button.interactable ? "[button]" : "[button, disabled]");
		var image = go.GetComponent<Image>();
		if (image != null && image.enabled) parts.Add("image " + (image.sprite != null ? image.sprite.name : "none") + " " + Colour(image.color) + (image.fillAmount < 1f ? " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : ""));
		var slider = go.GetComponent<Slider>();
		if (slider != null) parts.Add("slider " + F(slider.value) + " in " + F(slider.minValue) + ".." + F(slider.maxValue));
		var field = go.GetComponent<InputField>();
		if (field != null) parts.Add("input \"" + field.text + "\"" + (field.isFocused ? " (focused)" : ""));
		var sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null && sprite.enabled && sprite.sprite != null) parts.Add("sprite " + sprite.sprite.name + " " + Colour(sprite.color) + " at " + F(go.transform.position.x) + "," + F(go.transform.position.y));
		var audio = go.GetComponent<AudioSource>();
		if (audio != null) parts.Add("audio" + (audio.isPlaying ? " playing " + audio.clip.name : "") + (audio.mute ? " muted" : "") + (audio.lastOneShot != null ? " last effect " + audio.lastOneShot.name : ""));
		var anim = go.GetComponent<Animator>();
		if (anim != null && anim.enabled && anim.lastPlayed != null) parts.Add("animation " + anim.lastPlayed);
		if (parts.Count > 0) Console.WriteLine(new string(' ', depth * 2) + go.name + ": " + string.Join(" ", parts));
		foreach (Transform child in go.transform) ShowTree(child.gameObject, parts.Count > 0 ? depth + 1 : depth);
	}

	static string F(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }
	static string Colour(Color c)
	{
		if (c == Color.white) return "white";
		if (c == Color.red) return "red";
		if (c == Color.black) return "black";
		return "rgba(" + F(c.r) + "," + F(c.g) + "," + F(c.b) + "," + F(c.a) + ")";
	}
}
