// Stand-in for the host side of the Unity player: the frame loop (Start, fixed steps with
// Rigidbody2D moves and 2-D trigger messages, Update, invokes and coroutines, end-of-frame destroys
// and scene loads), message dispatch by method name, and the scene builders the host registers.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FixedStep = 0.02f;
		/// <summary>Game time one frame advances.</summary>
		public static float FrameTime = 0.02f;
		/// <summary>Where Debug.Log and the engine's own lines go.</summary>
		public static Action<string> Output = Console.WriteLine;
		public static int Frame { get; private set; }
		public static string ActiveScene { get; internal set; } = "";

		internal static bool loading;
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(float due, Action action)> timers = new List<(float, Action)>();
		static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		static string pendingScene;

		internal class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }

		public static IEnumerable<GameObject> AllObjects => all.Where(g => !g.destroyed).ToList();
		public static void RegisterScene(string name, Action build) { builders[name] = build; }
		public static void Post(Action a) { posted.Enqueue(a); }

		/// <summary>Marks a built object as an asset (a prefab): out of the scene, never awoken, only cloned.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (var t in go.GetComponentsInChildren<Transform>(true)) { t.gameObject.isAsset = true; all.Remove(t.gameObject); }
			return go;
		}

		/// <summary>Forgets every object, timer and scene: a new player process (used between tests).</summary>
		public static void Reset()
		{
			// The old process's objects read as destroyed, so scripts' static Instances left over compare equal to null.
			foreach (var go in all) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			all.Clear(); pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear(); timers.Clear(); contacts.Clear();
			while (posted.TryDequeue(out _)) { }
			builders.Clear(); pendingScene = null; ActiveScene = ""; Frame = 0;
			Time.Reset();
			Input.Reset();
		}

		internal static void Register(GameObject go) { all.Add(go); }
		internal static void AddTimer(float due, Action a) { timers.Add((due, a)); }

		public static void LoadScene(string name) { pendingScene = name; }

		/// <summary>Loads a scene now (the host's first scene): builds it, then Awake and OnEnable for all.</summary>
		public static void LoadSceneNow(string name)
		{
			pendingScene = null;
			foreach (var go in all.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
			ActiveScene = name;
			Time.levelLoadTime = Time.time;
			int first = all.Count;
			Output(builders.ContainsKey(name) ? "[scene " + name + " loaded]" : "[scene " + name + ": no builder for it, empty scene]");
			loading = true;
			try { if (builders.TryGetValue(name, out var build)) build(); }
			finally { loading = false; }
			foreach (var go in all.Skip(first).Where(g => g.transform.parent == null).ToList()) Activate(go);
		}

		public static void Step()
		{
			Frame++;
			Time.Advance(FrameTime);
			while (posted.TryDequeue(out var a)) Guard(a);
			foreach (var b in Behaviours())
				if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Message(b, "Start"); }
			// Each fixed step the elapsed time allows runs here, with no cap like Unity's
			// Time.maximumDeltaTime on how much physics one frame may take.
			while (Time.fixedTime + FixedStep <= Time.time + 1e-5f)
			{
				Time.fixedTime += FixedStep;
				foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Message(b, "FixedUpdate");
				// Bodies move by their velocity alone and gravityScale is never read, whereas
				// Unity's dynamic Rigidbody2D also falls under Physics2D.gravity scaled by
				// gravityScale.
				foreach (var rb in Components<Rigidbody2D>()) if (rb.gameObject.activeInHierarchy) rb.transform.position += (Vector3)(rb.velocity * FixedStep);
				Triggers();
			}
			foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Message(b, "Update");
			foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Message(b, "LateUpdate");
			foreach (var inv in invokes.ToList())
			{
				if (!invokes.Contains(inv) || inv.due > Time.time + 1e-5f) continue;
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (inv.repeat < 0) invokes.Remove(inv); else inv.due += Math.Max(inv.repeat, FrameTime);
				if (!Message(inv.owner, inv.method)) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
			}
			foreach (var t in timers.Where(t => t.due <= Time.time + 1e-5f).ToList()) { timers.Remove(t); Guard(t.action); }
			foreach (var co in coroutines.ToList()) if (!co.done && Due(co)) Advance(co);
			coroutines.RemoveAll(c => c.done);
			while (pendingDestroy.Count > 0)
			{
				var list = pendingDestroy.ToList();
				pendingDestroy.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			if (pendingScene != null) LoadSceneNow(pendingScene);
		}

		static List<Behaviour> Behaviours() { return Components<Behaviour>(); }
		static List<T> Components<T>() where T : Component
		{
			var list = new List<T>();
			foreach (var go in all.ToList()) if (!go.destroyed) list.AddRange(go.components.OfType<T>());
			return list;
		}

		// ---- activation and destruction ----
		internal static void Activate(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToList())
			{
				if (!(c is Behaviour b) || b.destroyed || !go.activeInHierarchy) continue;
				if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
				if (b.enabledField && !b.enableCalled && go.activeInHierarchy && !b.destroyed) { b.enableCalled = true; Message(b, "OnEnable"); }
			}
			foreach (Transform child in go.transform) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			// Its colliders leave the physics world: touching again after re-activation is a new Enter.
			contacts.RemoveWhere(p => p.Item1.gameObject == go || p.Item2.gameObject == go);
			foreach (var c in go.components.ToList())
				if (c is Behaviour b)
				{
					if (b.enableCalled) { b.enableCalled = false; Message(b, "OnDisable"); }
					if (b is MonoBehaviour mb) StopCoroutines(co => co.owner == mb);
				}
			foreach (Transform child in go.transform) if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				if (go.activeInHierarchy && !go.isAsset) Deactivate(go);
				foreach (var c in go.components.ToList()) DestroyComponent(c);
				go.destroyed = true;
				go.transform.parentField?.children.Remove(go.transform);
				all.Remove(go);
			}
			else if (obj is Transform) DestroyNow(((Transform)obj).gameObject);
			else if (obj is Component c)
			{
				if (c is Behaviour b && b.enableCalled) { b.enableCalled = false; Message(b, "OnDisable"); }
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b && b.awoken) Message(b, "OnDestroy");
			if (c is MonoBehaviour mb) { StopCoroutines(co => co.owner == mb); invokes.RemoveAll(i => i.owner == mb); }
			c.destroyed = true;
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		/// <summary>Calls a message method by name on one behaviour; false when it has none.</summary>
		internal static bool Message(Behaviour b, string name, params object[] args)
		{
			var m = FindMethod(b.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] call = ps.Length == 0 ? null : ps.Select((p, i) => i < args.Length ? args[i] : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
			Guard(() =>
			{
				object result = m.Invoke(m.IsStatic ? null : b, call);
				if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine, null);
			});
			return true;
		}

		/// <summary>Calls the method on every active and enabled MonoBehaviour that has it.</summary>
		public static void Broadcast(string method, params object[] args)
		{
			foreach (var b in Components<MonoBehaviour>())
				if (b.isActiveAndEnabled && !b.destroyed && b.awoken) Message(b, method, args);
		}

		// A script's exception is logged and the frame goes on, as in Unity.
		static void Guard(Action a)
		{
			try { a(); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var co = new Coroutine { owner = owner, routine = routine, methodName = name };
			if (routine == null) { co.done = true; return co; }
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (var co in coroutines.Where(c => which(c))) co.done = true;
		}

		static bool Due(Coroutine co)
		{
			switch (co.waitFor)
			{
				case float resumeAt: return Time.time + 1e-5f >= resumeAt;
				case Coroutine inner: return inner.done;
				case int frame: return Frame > frame;
				default: return true;
			}
		}

		static void Advance(Coroutine co)
		{
			bool more = false;
			Guard(() => more = co.routine.MoveNext());
			if (!more || co.done) { co.done = true; return; }
			switch (co.routine.Current)
			{
				case WaitForSeconds w: co.waitFor = Time.time + w.seconds; break;
				case Coroutine inner: co.waitFor = inner; break;
				case IEnumerator nested: co.waitFor = StartCoroutine(co.owner, nested, null); break;
				default: co.waitFor = Frame; break;
			}
		}

		// ---- 2-D triggers ----
		static void Triggers()
		{
			var colliders = Components<Collider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
			var bounds = colliders.Select(c => c.WorldRect()).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					// A pair here needs one trigger but no Rigidbody2D, and a pair with no trigger
					// sends nothing; in Unity a trigger message needs a Rigidbody2D on at least
					// one side, and non-trigger pairs get OnCollisionEnter2D and related messages.
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !bounds[i].Overlaps(bounds[j])) continue;
					now.Add((a, b));
				}
			foreach (var (a, b) in contacts.Where(p => !now.Contains(p)).ToList())
			{
				contacts.Remove((a, b));
				if (!a.destroyed && !b.destroyed) { Contact(a, b, "OnTriggerExit2D"); }
			}
			foreach (var p in now)
			{
				string message = contacts.Add(p) ? "OnTriggerEnter2D" : "OnTriggerStay2D";
				if (p.Item1.destroyed || p.Item2.destroyed) continue;
				Contact(p.Item1, p.Item2, message);
			}
		}

		static void Contact(Collider2D a, Collider2D b, string message)
		{
			foreach (var mb in a.gameObject.components.OfType<MonoBehaviour>().ToList()) if (!mb.destroyed) Message(mb, message, b);
			foreach (var mb in b.gameObject.components.OfType<MonoBehaviour>().ToList()) if (!mb.destroyed) Message(mb, message, a);
		}
	}
}
