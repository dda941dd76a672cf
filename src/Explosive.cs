/*
 * A projectile that runs in one of two modes chosen by Setup, which must be called after spawning.
 * In raycast mode it moves itself in Update and detonates after a timer set from the ray's hit
 * distance. Otherwise it flies by rigidbody velocity and detonates on collision. Every path ends
 * with the object recycled.
 */
using UnityEngine;

public class Explosive : MonoBehaviour {
	private const string HitTargetKey = "HitTarget";

	[SerializeField] private bool createExplosion = true;
	[SerializeField] private float damage = 100000f;

	[SerializeField] public Rigidbody LocalRigidbody;
	
	[SerializeField] private float explosionRadius = 10f;
	[SerializeField] private float explosionForce = 100000f;

	private bool raycast;

	private float speed;

	private Vector3 forward;

	//raycast variables

	private Transform hitTarget;

	public void Setup(Vector3 fwd, float missileSpeed, bool ray) {
		this.forward = fwd;
		this.speed = missileSpeed;
		this.raycast = ray;

		if (ray) {
			RaycastHit r;
			// Example: a hit 150 units away at speed 600 fires HitTarget after 0.25 seconds. A
			// miss within 250 units recycles the object after 2 seconds without an explosion.
			if (Physics.Raycast(transform.position, fwd, out r, 250f)) {
				// Only the transform found at Setup is stored, so the explosion happens wherever
				// the projectile is when the timer fires.
				hitTarget = r.transform;
				Invoke(HitTargetKey, r.distance / missileSpeed);
			} else {
				hitTarget = null;
				Invoke(HitTargetKey, 2f);
			}
		} else {
			LocalRigidbody.velocity = fwd * missileSpeed;
		}
	}
	void HitTarget() {
		if (hitTarget != null) {
			CreateExplosion(hitTarget);
		} else {
			gameObject.Recycle();
		}
	}
	void Update() {
		if (!raycast) return;
			transform.position += forward * Time.deltaTime * speed;
	}
	public void CreateExplosion(Transform t) {
		// With createExplosion set, the area explosion is centered on the projectile. Otherwise
		// only t is damaged, and only if it passes CanDamage.
		if (createExplosion) {
			FXManager.Instance.CreateExplosion(transform.position, explosionForce, damage, explosionRadius);
		} else {
			if (t.CanDamage()) {
				t.GetComponent<ColliderDamage>().Damage(damage, true, ColliderDamage.DamageSource.Projectile);
			}
		}
		gameObject.Recycle();
	}
	void OnCollisionEnter(Collision c) {
		CreateExplosion(c.transform);
	}
}
