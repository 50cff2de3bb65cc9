// Stand-in for Unity's VR samples (VRStandardAssets.Utils): the gaze-selectable item and the camera fade.
using System;
using System.Collections;
using UnityEngine;

namespace VRStandardAssets.Utils
{
	/// <summary>An object the reticle can gaze at and click; the host's reticle calls Over, Out and Click.</summary>
	public class VRInteractiveItem : MonoBehaviour
	{
		public event Action OnClick;

		public bool _disabledEvents;

		public bool IsOver { get; private set; }

		public void Over() { IsOver = true; }
		public void Out() { IsOver = false; }

		public void Click()
		{
			if (!_disabledEvents && OnClick != null) OnClick();
		}
	}

	/// <summary>Fades the camera; IsFading stays true for the length of a fade.</summary>
	public class VRCameraFade : MonoBehaviour
	{
		public bool IsFading { get; private set; }

		public IEnumerator BeginFadeOut(float duration, bool fadeAudio) { return Fade(duration); }
		public IEnumerator BeginFadeIn(float duration, bool fadeAudio) { return Fade(duration); }

		IEnumerator Fade(float duration)
		{
			IsFading = true;
			yield return new WaitForSeconds(duration);
			IsFading = false;
		}
	}
}
