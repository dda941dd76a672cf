/*
 * Damages and pushes every damageable collider within a radius, with damage falling linearly with
 * distance.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
	[SerializeField]
	public float _explosionForce;

	[SerializeField]
	public float _explosionRadius = 0f;

	[SerializeField]
	public float _maxDamage = 20f;

	public void Explode()
	{
		// A zero force or radius skips everything, which also avoids dividing by the radius.
		if (_explosionForce == 0f || _explosionRadius == 0f) {
			return;
		}

		Vector3 position = transform.position;
		Collider[] colliders = Physics.OverlapSphere(position, _explosionRadius);
		foreach(Collider coll in colliders)
		{
			if (TagManager.CanDamage(coll))
			{
				// Example: radius 10 and a collider 4 away give 0.6, so 20 max damage becomes 12
				// before the collision multiplier; the clamp below zeroes colliders whose centers
				// lie beyond the radius.
				float damageMultiplier = 1f - (Vector3.Distance(coll.transform.position, position) / _explosionRadius);

				if (damageMultiplier < 0f) {
					damageMultiplier = 0f;
				}

				coll.GetComponent<ColliderDamage>().Damage(_maxDamage * damageMultiplier, true, ColliderDamage.DamageSource.Projectile);
				coll.GetComponent<Rigidbody>().AddExplosionForce (_explosionForce, position, _explosionRadius, 0f, ForceMode.Impulse);
			}
		}
	}
}
