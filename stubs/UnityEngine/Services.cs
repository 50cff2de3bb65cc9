// Stand-in for the Unity engine: PlayerPrefs, Debug, Input, Physics and the engine's own components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return _values.ContainsKey(key); }
		public static int GetInt(string key) { object v; return _values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static void SetInt(string key, int value) { _values[key] = value; }
		public static float GetFloat(string key) { object v; return _values.TryGetValue(key, out v) && v is float ? (float)v : 0f; }
		public static void SetFloat(string key, float value) { _values[key] = value; }
		public static void Save() { }
		public static void DeleteAll() { _values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Input
	{
		/// <summary>Host side: the keys pressed for the next frame.</summary>
		public static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
		/// <summary>Host side: the names of the connected gamepads.</summary>
		public static readonly List<string> ConnectedJoysticks = new List<string>();

		public static bool GetKeyDown(KeyCode key) { return Pressed.Contains(key); }
		public static string[] GetJoystickNames() { return ConnectedJoysticks.ToArray(); }
	}

	/// <summary>A sphere of radius around its transform.</summary>
	public class Collider : Component
	{
		public float radius = 0.5f;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>The nearest active collider on a layer in the mask; a ray starting inside a collider does not hit it.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			bool hit = false;
			foreach (GameObject go in Engine.Objects)
			{
				if (!go.Alive || (layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
				Collider c = go.GetComponent<Collider>();
				if (c == null) continue;
				Vector3 oc = origin - go.transform.position;
				float b = Vector3.Dot(oc, d);
				float outside = oc.sqrMagnitude - c.radius * c.radius;
				float disc = b * b - outside;
				if (outside <= 0 || disc < 0) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0 || t > maxDistance || (hit && t >= hitInfo.distance)) continue;
				hit = true;
				hitInfo = new RaycastHit { collider = c, point = origin + d * t, distance = t };
			}
			return hit;
		}
	}

	public class Texture : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

		public void SetTexture(string name, Texture value) { _textures[name] = value; }
		public Texture GetTexture(string name) { Texture t; _textures.TryGetValue(name, out t); return t; }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Animator : Behaviour
	{
		/// <summary>The triggers set so far, for the host to show.</summary>
		public List<string> triggers = new List<string>();

		public void SetTrigger(string name) { triggers.Add(name); }
	}

	/// <summary>Plays for a second: the stand-in's clips are a second long.</summary>
	public class AudioSource : Behaviour
	{
		float _playedAt = float.NegativeInfinity;

		public void Play() { _playedAt = Time.time; }
		public bool isPlaying { get { return Time.time - _playedAt < 1f; } }
	}

	public static class Gizmos
	{
		/// <summary>Host side: the spheres drawn, with their colours.</summary>
		public static readonly List<KeyValuePair<Color, Vector3>> Drawn = new List<KeyValuePair<Color, Vector3>>();

		public static Color color;

		public static void DrawSphere(Vector3 center, float radius) { Drawn.Add(new KeyValuePair<Color, Vector3>(color, center)); }
	}
}
