using UnityEngine;

/// <summary>
/// Holds no state or behaviour; only its empty constructor remains.
/// </summary>
public class DaydreamInputOld : MonoBehaviour {

	public DaydreamInputOld()
	{
	}
}
