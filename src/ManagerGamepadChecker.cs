using UnityEngine;

/// <summary>
/// Checks every frame whether a gamepad is connected.
/// </summary>
public class ManagerGamepadChecker : MonoBehaviour {
	public bool _hayGamepad;

	void Update()
	{
		// Unity keeps an empty name for a gamepad that was disconnected.
		_hayGamepad = false;
		foreach (string nombre in Input.GetJoystickNames())
		{
			if (nombre != string.Empty)
			{
				_hayGamepad = true;
			}
		}
	}
}
