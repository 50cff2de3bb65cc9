// Stand-in for the Unity engine: the host side. The frame loop, the messages of the scripts,
// coroutines, destroys and scene loads, run by the host program instead of by the Unity player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		/// <summary>The code that builds each scene, by scene name.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		/// <summary>Raised after a scene has been loaded, with its name.</summary>
		public static event Action<string> SceneLoaded;

		/// <summary>The UI object last selected.</summary>
		public static GameObject SelectedObject { get; internal set; }

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> _pending = new List<MonoBehaviour>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> _methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static long _frame;
		internal static string ActiveScene = "";
		static string _sceneToLoad;
		internal static AsyncOperation Loading;

		/// <summary>A prefab: an object kept out of the scene, with everything parented under it, until cloned.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go._prefab = true;
			return go;
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>One frame: Awake and OnEnable of new objects, Start, Update, coroutines, then the end of the frame.</summary>
		public static void Frame()
		{
			_frame++;
			// Time advances by exactly FrameTime each frame, whatever real time passes, while
			// Unity measures each real frame.
			Time.time = (float)(_frame * (double)FrameTime);
			Time.deltaTime = FrameTime;

			// Scripts added with AddComponent get Awake and OnEnable only here, at the start of
			// the next Frame, unlike Unity, which runs them inside AddComponent.
			MonoBehaviour[] added = _pending.ToArray();
			_pending.Clear();
			foreach (MonoBehaviour mb in added)
			{
				mb._pending = false;
				// An inactive object waits until it is activated.
				if (mb.Alive && mb.gameObject.activeInHierarchy) Wake(mb);
			}
			foreach (MonoBehaviour mb in _behaviours.ToArray())
			{
				if (!mb._started && Runnable(mb))
				{
					mb._started = true;
					IEnumerator routine = Send(mb, "Start") as IEnumerator;
					if (routine != null) mb.StartCoroutine(routine);
				}
			}
			foreach (MonoBehaviour mb in _behaviours.ToArray())
			{
				if (mb._started && Runnable(mb)) Send(mb, "Update");
			}
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (!c.Done && c.Ready(_frame)) Step(c);
			}
			EndOfFrame();
		}

		static bool Runnable(MonoBehaviour mb)
		{
			return mb._awoken && mb.enabled && !mb._dying && mb.Alive && mb.gameObject.activeInHierarchy;
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in _destroys.ToArray())
			{
				if (d.Value <= Time.time + 1e-4f)
				{
					_destroys.Remove(d);
					DestroyNow(d.Key);
				}
			}
			if (_sceneToLoad != null)
			{
				string scene = _sceneToLoad;
				_sceneToLoad = null;
				LoadNow(scene);
			}
			AsyncOperation op = Loading;
			if (op != null)
			{
				op.progress = 0.9f;
				if (op.allowSceneActivation)
				{
					Loading = null;
					LoadNow(op.Scene);
					op.progress = 1f;
					op.isDone = true;
				}
			}
			Input.Pressed.Clear();
		}

		/// <summary>Clears the scene, PlayerPrefs, time and the engine's state, for tests.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects.ToArray())
			{
				if (go.Alive && go.transform.parent == null) DestroyNow(go);
			}
			Objects.Clear();
			_behaviours.Clear();
			_pending.Clear();
			_coroutines.Clear();
			_destroys.Clear();
			_sceneToLoad = null;
			Loading = null;
			ActiveScene = "";
			_frame = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			PlayerPrefs.DeleteAll();
			Input.Pressed.Clear();
			Input.ConnectedJoysticks.Clear();
			Gizmos.Drawn.Clear();
			SelectedObject = null;
			VR.VRSettings.enabled = true;
			Social.Active = null;
		}

		internal static void AddBehaviour(MonoBehaviour mb, bool pending)
		{
			_behaviours.Add(mb);
			mb._pending = pending;
			if (pending) _pending.Add(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			mb._awoken = true;
			Send(mb, "Awake");
			Refresh(mb);
		}

		/// <summary>Hands a new clone's scripts to the frame loop, ready to wake.</summary>
		internal static void Activate(GameObject root)
		{
			foreach (Component c in root._components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null) AddBehaviour(mb, false);
			}
			foreach (Transform child in root.transform._children.ToArray()) Activate(child.gameObject);
		}

		/// <summary>After an object is activated, deactivated or moved: Awake, OnEnable or OnDisable of its scripts as needed.</summary>
		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || !mb.Alive) continue;
				if (!mb._awoken && !mb._pending && go.activeInHierarchy) Wake(mb);
				else Refresh(mb);
			}
			if (!go.activeInHierarchy) StopCoroutines(c => c.Owner.gameObject == go);
			foreach (Transform child in go.transform._children.ToArray()) Refresh(child.gameObject);
		}

		internal static void Refresh(MonoBehaviour mb)
		{
			bool on = mb._awoken && mb.enabled && mb.Alive && mb.gameObject.activeInHierarchy;
			if (on == mb._onEnabled) return;
			mb._onEnabled = on;
			Send(mb, on ? "OnEnable" : "OnDisable");
		}

		/// <summary>Calls a message by name, on the most derived class first, public or private; returns what it returns.</summary>
		internal static object Send(MonoBehaviour mb, string message)
		{
			Type type = mb.GetType();
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, message);
			MethodInfo method;
			if (!_methods.TryGetValue(key, out method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				}
				_methods[key] = method;
			}
			if (method == null) return null;
			try
			{
				return method.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
				return null;
			}
		}

		static void LogException(Exception e)
		{
			// Exceptions are written straight to the console, unlike Unity, which sends them
			// through its log.
			Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			_coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (match(c))
				{
					c.Done = true;
					_coroutines.Remove(c);
				}
			}
		}

		/// <summary>Runs a coroutine up to its next yield.</summary>
		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.Routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more)
			{
				c.Done = true;
				_coroutines.Remove(c);
				return;
			}
			c.Wait(c.Routine.Current, _frame);
		}

		internal static void ScheduleDestroy(Object obj, float seconds)
		{
			if (seconds <= 0)
			{
				GameObject go = obj as GameObject;
				if ((object)go != null) MarkDying(go);
				else if (obj is MonoBehaviour) ((MonoBehaviour)obj)._dying = true;
			}
			_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + seconds));
		}

		static void MarkDying(GameObject go)
		{
			foreach (Component c in go._components)
			{
				if (c is MonoBehaviour) ((MonoBehaviour)c)._dying = true;
			}
			foreach (Transform child in go.transform._children) MarkDying(child.gameObject);
		}

		/// <summary>OnDisable and OnDestroy of the object's scripts (and its children's), then it is gone.</summary>
		static void DestroyNow(Object obj)
		{
			if (!obj.Alive) return;
			GameObject go = obj as GameObject;
			if ((object)go == null)
			{
				Component c = (Component)obj;
				Gone(c);
				c.gameObject._components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform._children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go._components.ToArray()) Gone(c);
			go._destroyed = true;
			go.transform.SetParentLocal(null);
			Objects.Remove(go);
			if (SelectedObject == go) SelectedObject = null;
		}

		static void Gone(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				if (mb._onEnabled)
				{
					mb._onEnabled = false;
					Send(mb, "OnDisable");
				}
				if (mb._awoken) Send(mb, "OnDestroy");
				StopCoroutines(r => r.Owner == mb);
				_behaviours.Remove(mb);
				_pending.Remove(mb);
			}
			c._destroyed = true;
		}

		internal static void LoadScene(string name)
		{
			if (name == null || !Scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			_sceneToLoad = name;
		}

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			AsyncOperation op = new AsyncOperation(name);
			if (name != null && Scenes.ContainsKey(name)) Loading = op;
			else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			return op;
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the scene.</summary>
		static void LoadNow(string name)
		{
			foreach (GameObject go in Objects.ToArray())
			{
				if (go.Alive && go.transform.parent == null && !go._keep) DestroyNow(go);
			}
			_destroys.RemoveAll(d => !d.Key.Alive);
			ActiveScene = name;
			// Objects built here usually wake only on the next Frame, so SceneLoaded is raised
			// before their Awake and OnEnable, unlike Unity, where sceneLoaded comes after them.
			Scenes[name]();
			if (SceneLoaded != null) SceneLoaded(name);
		}

		internal static List<GameObject> Roots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in Objects)
			{
				if (go.Alive && go.transform.parent == null && !go._prefab) roots.Add(go);
			}
			return roots;
		}
	}
}
