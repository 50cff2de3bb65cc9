// Stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _prefab;
		internal bool _keep;
		string _name;

		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			_name = name;
			transform = new Transform();
			Attach(transform);
			Engine.Objects.Add(this);
		}

		public override string name { get { return _name; } set { _name = value; } }

		public bool activeSelf { get { return _activeSelf; } }

		/// <summary>False for a prefab and everything under it.</summary>
		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return _activeSelf && (parent == null ? !_prefab : parent.gameObject.activeInHierarchy);
			}
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			_components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T));
			Attach(c);
			MonoBehaviour mb = c as MonoBehaviour;
			// The new script's Awake and OnEnable wait for the next Engine.Frame here, unlike
			// Unity, which runs them before AddComponent returns.
			if ((object)mb != null) Engine.AddBehaviour(mb, true);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _components)
			{
				if (c is T && c.Alive) return (T)(object)c;
			}
			return default(T);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		/// <summary>The components of this object and its children, active objects only.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			CollectInChildren(found);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in _components)
			{
				if (c is T && c.Alive) found.Add((T)(object)c);
			}
			foreach (Transform child in transform._children) child.gameObject.CollectInChildren(found);
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			_activeSelf = value;
			Engine.Refresh(this);
		}

		/// <summary>Calls the named method on every script of this object.</summary>
		public void SendMessage(string methodName)
		{
			// A message with no receiver is skipped silently here, unlike Unity's default, which
			// logs an error.
			foreach (Component c in _components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb.Alive) Engine.Send(mb, methodName);
			}
		}

		/// <summary>Calls the named method on every script of this object and its active children.</summary>
		public void BroadcastMessage(string methodName)
		{
			if (!activeInHierarchy) return;
			SendMessage(methodName);
			foreach (Transform child in transform._children.ToArray()) child.gameObject.BroadcastMessage(methodName);
		}

		/// <summary>The first active object in the scene with that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Objects)
			{
				// The name must match exactly, unlike Unity, which also accepts a path such as
				// "Parent/Child".
				if (go.Alive && go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		internal override bool Alive { get { return !_destroyed && gameObject.Alive; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if ((object)mb != null) Engine.Refresh(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Lifecycle kept by the frame loop.
		internal bool _pending;
		internal bool _awoken;
		internal bool _onEnabled;
		internal bool _started;
		internal bool _dying;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		/// <summary>Stops the coroutine running that same enumerator object.</summary>
		public void StopCoroutine(IEnumerator routine)
		{
			Engine.StopCoroutines(c => c.Owner == this && c.Routine == routine);
		}
	}
}
