/*
 * Picks one renderer prefab at random, places it as a child at this object's origin, and gives it
 * to the damage component as its only mesh.
 */
using UnityEngine;

public class CarModelSpawner : MonoBehaviour {
    public ColliderDamage Damage;
    public Renderer[] Candidates;

    private void Start()
    {
        Renderer c = Instantiate(Candidates[Random.Range(0, Candidates.Length)], transform);
        c.transform.localPosition = Vector3.zero;
        c.transform.localRotation = Quaternion.identity;

        if(Damage != null) {
            Damage.carMesh = new Renderer[] { c };
        }
    }

    private void Reset()
    {
        Damage = transform.root.GetComponent<ColliderDamage>();
    }
}
