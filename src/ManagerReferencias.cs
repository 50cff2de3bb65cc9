using UnityEngine;
using VRStandardAssets.Utils;

/// <summary>
/// Scene references that other scripts reach through the static instance.
/// </summary>
public class ManagerReferencias : MonoBehaviour {
	public static ManagerReferencias instance;

	public PlayerControl _playerControl;
	public VRCameraFade _cameraFade;

	void Awake()
	{
		instance = this;
	}
}
