// Stand-in for the Unity engine: VR settings, UI, events, audio mixer, scene management and the social API.
using System;
using System.Collections.Generic;

namespace UnityEngine.VR
{
	public static class VRSettings
	{
		/// <summary>The game runs in the headset.</summary>
		public static bool enabled = true;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { _listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in _listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();

		/// <summary>Makes this the selected UI object.</summary>
		public void Select() { Engine.SelectedObject = gameObject; }
	}

	public class Slider : Behaviour
	{
		[SerializeField] float m_Value;
		public UnityEvent onValueChanged = new UnityEvent();

		/// <summary>Between 0 and 1; a change fires onValueChanged.</summary>
		public float normalizedValue
		{
			get { return m_Value; }
			set
			{
				value = Mathf.Clamp01(value);
				if (value == m_Value) return;
				m_Value = value;
				onValueChanged.Invoke();
			}
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> _values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value) { _values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return _values.TryGetValue(name, out value); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }

		public GameObject[] GetRootGameObjects() { return Engine.Roots().ToArray(); }
	}

	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }

		/// <summary>Progress reaches 0.9 after a frame and stays there while activation is held back.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadSceneAsync(sceneName); }

		public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		string userName { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }
	}
}
