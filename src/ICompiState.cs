using UnityEngine;

/// <summary>
/// What a state of the companion does each frame.
/// </summary>
public interface ICompiState {
	void UpdateState();
}
