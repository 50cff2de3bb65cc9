using UnityEngine;

/// <summary>
/// Holds the current difficulty level that the weights are read at.
/// </summary>
public class ManagerDificultad : MonoBehaviour {
	public static ManagerDificultad instance;

	public int _dificultad;

	void Awake()
	{
		instance = this;
	}

	public int GetDificultad()
	{
		return _dificultad;
	}
}
