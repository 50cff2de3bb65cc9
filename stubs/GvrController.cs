// Stand-in for the Google VR SDK's Daydream controller (a device): the host sets the touchpad state for one frame.
using UnityEngine;

public static class GvrController
{
	public static bool TouchDown;
	public static bool TouchUp;
	public static Vector2 TouchPos;
}
