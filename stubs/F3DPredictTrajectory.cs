// Stand-in for Forge3D's aim prediction: where a projectile meets a target moving at constant velocity.
using System;
using UnityEngine;

public static class F3DPredictTrajectory
{
	/// <summary>
	/// The target's velocity comes from its last two positions; the result is the point where a
	/// projectile of that speed from the shooter meets it, or the target itself when it can't.
	/// </summary>
	public static Vector3 Predict(Vector3 shooter, Vector3 target, Vector3 targetLastFramePosition, float projectileSpeed)
	{
		Vector3 velocity = (target - targetLastFramePosition) / Time.deltaTime;
		Vector3 toTarget = target - shooter;
		// |toTarget + velocity * t| = projectileSpeed * t, a quadratic in t.
		float a = velocity.sqrMagnitude - projectileSpeed * projectileSpeed;
		float b = 2f * Vector3.Dot(toTarget, velocity);
		float c = toTarget.sqrMagnitude;
		float t;
		if (Math.Abs(a) < 1e-6f)
		{
			t = Math.Abs(b) < 1e-6f ? -1f : -c / b;
		}
		else
		{
			float disc = b * b - 4f * a * c;
			if (disc < 0) return target;
			float root = (float)Math.Sqrt(disc);
			float t1 = (-b - root) / (2f * a);
			float t2 = (-b + root) / (2f * a);
			t = t1 > 0 && (t1 < t2 || t2 <= 0) ? t1 : t2;
		}
		return t > 0 ? target + velocity * t : target;
	}
}
