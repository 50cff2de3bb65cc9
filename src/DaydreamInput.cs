/*
 * Turns Daydream touchpad presses into events. Each frame Update polls GvrController, stores the
 * touch position at press and at release, classifies the stroke between them as a direction, and
 * raises OnDown, OnSwipe and OnUp in that order. OnSwipe is raised every frame, carrying NONE on
 * frames without a release.
 */
using UnityEngine;

/// <summary>
/// Gestor de los inputs del daydream.
/// Gestiona los Input de MOVE
/// </summary>
public class DaydreamInput : MonoBehaviour {

	[SerializeField] private float m_SwipeWidth = 0.2f;

	private Vector2 PosInicial = Vector2.zero;
	private Vector2 PosFinal = Vector2.zero;

	public enum Direction {RIGHT, LEFT, UP, DOWN, NONE};

	public event System.Action<Direction> OnSwipe;
	public event System.Action OnDown; 
	public event System.Action OnUp;

	private void Update(){
		checkInput ();
	}


	/// <summary>
	/// Controla el input del daydream
	/// </summary>
	private void checkInput()
	{
		Direction dir = Direction.NONE;

		if( GvrController.TouchDown )
		{
			PosInicial = new Vector2 (GvrController.TouchPos.x, GvrController.TouchPos.y);
			if (OnDown != null) {
				OnDown ();
			}
		}
		if( GvrController.TouchUp )
		{
			PosFinal = new Vector2 (GvrController.TouchPos.x, GvrController.TouchPos.y);
			dir = DaydreamDetectSwipe ();
		}

		if (OnSwipe != null) {
			OnSwipe (dir);
		}
		if (GvrController.TouchUp) {
			if (OnUp != null) {
				OnUp ();
			}
		}
	}

	private Direction DaydreamDetectSwipe()
	{
		// Normalizing removes the stroke's length, so only its angle matters: stroke (0.1, 0.5)
		// becomes about (0.196, 0.981), where |x| < 0.2 and y > 0.6, giving UP.
		Vector2 swipe = (PosFinal - PosInicial).normalized;
		bool swipeY = Mathf.Abs( swipe.x ) < m_SwipeWidth;
		bool swipeX = Mathf.Abs ( swipe.y )< m_SwipeWidth;

		if (swipe.y > 0.6f && swipeY) {
			return Direction.UP;
		} else if (swipe.y < -0.6f && swipeY) {
			return Direction.DOWN;
		} else if (swipe.x > 0.6f && swipeX) {
			return Direction.RIGHT;
		} else if (swipe.x < -0.6f && swipeX) {
			return Direction.LEFT;
		}

		return Direction.NONE;
	}

	void OnDestroy()
	{
		OnSwipe = null;
	}
}
