using UnityEngine;

/// <summary>
/// Anything that can be hit and take damage.
/// </summary>
public interface iDamageable {
	void RecibeDamage(float damage, Vector3 impactPoint);
}
