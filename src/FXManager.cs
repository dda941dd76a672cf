/*
 * Global access point for effect prefabs; CreateExplosion spawns a pooled explosion, overwrites
 * its settings and explodes it at once.
 */
using UnityEngine;

public class FXManager : MonoBehaviour {
    public static FXManager Instance;
    
	public Explosion Explosion;
    public Explosive Missile;
    public Explosive Bullet;
    public GameObject FireSmoke;

	public float ExplosionLifeTime = 2.1f;

	private void Awake()
	{
		Instance = this;
	}

	public void CreateExplosion(Vector3 pos, float explosionForce, float damage, float explosionRadius)
	{
		Explosion instantiatedExplosion = Explosion.Spawn(pos);
		instantiatedExplosion._explosionForce = explosionForce;
		instantiatedExplosion._explosionRadius = explosionRadius;
		// All values are set before Explode because a pooled instance keeps those from its last
		// use.
		instantiatedExplosion._maxDamage = damage;
		instantiatedExplosion.Explode();
	}
}
