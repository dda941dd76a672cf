/*
 * On start, copies the velocity recorded at the player's death into the rigidbody.
 */
using UnityEngine;

public class Dead : MonoBehaviour {

	[SerializeField]
	private Rigidbody localRigidbody;

	private void Start()
	{		
		localRigidbody.velocity = GameManager.Instance.DeadVelocity;
	}
}
