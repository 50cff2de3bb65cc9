// Stand-in for the Unity engine: coroutines and what they can wait for.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour Owner;
		internal readonly IEnumerator Routine;
		internal bool Done;
		object _waitFor;
		long _frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			Routine = routine;
		}

		internal void Wait(object waitFor, long frame)
		{
			_waitFor = waitFor;
			_frame = frame;
		}

		/// <summary>Another coroutine waits for its end, WaitForSeconds for Time.time, anything else one frame.</summary>
		internal bool Ready(long frame)
		{
			Coroutine other = _waitFor as Coroutine;
			if (other != null) return other.Done;
			WaitForSeconds seconds = _waitFor as WaitForSeconds;
			if (seconds != null) return Time.time >= seconds.Until - 1e-4f;
			return frame > _frame;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Until;

		public WaitForSeconds(float seconds)
		{
			Until = Time.time + seconds;
		}
	}

	/// <summary>
	/// WaitForEndOfFrame waits for the next frame here, while Unity resumes it at the end of the
	/// same frame.
	/// </summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class AsyncOperation : YieldInstruction
	{
		internal readonly string Scene;

		internal AsyncOperation(string scene)
		{
			Scene = scene;
		}

		public bool allowSceneActivation = true;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}
}
