using UnityEngine;

/// <summary>
/// One point of the companion's route, linked to the point after it.
/// </summary>
public class RutaTarget : MonoBehaviour {
	public RutaTarget _nextTarget;
}
