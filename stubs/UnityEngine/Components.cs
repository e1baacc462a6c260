// Stand-in for Unity's built-in components: Camera (orthographic screen/world mapping), Animator,
// AudioSource, Sprite and renderers as plain holders recording what the scripts set, 2-D colliders
// (rectangles for the trigger test) and Rigidbody2D (moved by its velocity at each fixed step).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main => Engine.AllObjects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		float UnitsPerPixel => 2f * orthographicSize / Screen.height;
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	public class RuntimeAnimatorController : Object { }

	/// <summary>Records the states played; no animation runs.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		public string lastPlayed;
		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { lastPlayed = stateName; }
		public void Play(int stateNameHash) { lastPlayed = stateNameHash.ToString(); }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Records what it plays: the clip playing, and the last one-shot.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop, playOnAwake = true;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public AudioClip lastOneShot;
		// Play On Awake: starts the clip when the source first wakes, before the scripts' Awake on its object.
		void Awake() { if (playOnAwake) Play(); }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Renderer : Behaviour { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>A 2-D collider as its bounding rectangle in world space (the transform's translation,
	/// scale and a half turn about Y, which mirrors it).</summary>
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		protected abstract Rect LocalRect();
		internal Rect WorldRect()
		{
			Rect r = LocalRect();
			Vector3 s = transform.lossyScale, p = transform.position;
			float sx = Math.Abs(s.x), sy = Math.Abs(s.y);
			float x0 = (r.xMin + offset.x) * sx, x1 = (r.xMax + offset.x) * sx;
			if (Math.Abs(Mathf.Round(transform.eulerAngles.y / 180f)) % 2 == 1) { float t = x0; x0 = -x1; x1 = -t; }
			return new Rect(p.x + x0, p.y + (r.yMin + offset.y) * sy, x1 - x0, r.height * sy);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		protected override Rect LocalRect() { return new Rect(-size.x / 2, -size.y / 2, size.x, size.y); }
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
		protected override Rect LocalRect()
		{
			float x0 = points.Min(p => p.x), x1 = points.Max(p => p.x), y0 = points.Min(p => p.y), y1 = points.Max(p => p.y);
			return new Rect(x0, y0, x1 - x0, y1 - y0);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
	}
}
