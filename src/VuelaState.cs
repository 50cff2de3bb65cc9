using UnityEngine;

/// <summary>
/// Companion state that flies toward the current route point, facing it, and then on to the next.
/// </summary>
public class VuelaState : ICompiState {
	private StatePatternCompi _compi;

	public VuelaState(StatePatternCompi compi)
	{
		_compi = compi;
	}

	public void UpdateState()
	{
		// Without a target the companion stays where it is.
		if (_compi._nextTarget == null)
		{
			return;
		}

		Vector3 destino = _compi._nextTarget.transform.position;
		float paso = _compi._velocidad * Time.deltaTime;

		// A step that reaches the point snaps to it, so it never overshoots.
		if (Vector3.Distance(_compi.transform.position, destino) <= paso)
		{
			_compi.transform.position = destino;
			// At the last point of the route it waits there until the next block links it.
			if (_compi._nextTarget._nextTarget != null)
			{
				_compi._nextTarget = _compi._nextTarget._nextTarget;
			}
		}
		else
		{
			_compi.transform.LookAt(destino);
			_compi.transform.position += _compi.transform.forward * paso;
		}
	}
}
