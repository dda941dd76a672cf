/*
 * When any collider enters the trigger, spawns the destroyed replacement at an offset and then
 * recycles or deactivates the target object, which Reset defaults to this one.
 */
using UnityEngine;

public class DestroyEnter : MonoBehaviour {

	[SerializeField]
	private GameObject destroyObject;

	[SerializeField]
	private GameObject destroyedObject;

	[SerializeField]
	private bool destroy = true;

	[SerializeField]
	private Vector3 spawnOffset = Vector3.zero;

	void OnTriggerEnter(Collider coll)
	{
		destroyedObject.Spawn(transform.position + spawnOffset, transform.rotation);

		if (destroy) {
			destroyObject.Recycle();
		} else {
			destroyObject.SetActive(false);
		}
	}

	void Reset()
	{
		destroyObject = gameObject;
	}
}
