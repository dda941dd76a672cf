/*
 * On start, launches the target forward at StartingVelocity, converted from MPH by FromMPH.
 */
using UnityEngine;

public class StartWithVelocity : MonoBehaviour {

	[SerializeField]
	private Rigidbody target;

	[SerializeField]
	private float StartingVelocity = 55;

	private void Start()
	{		
		target.velocity = transform.forward * StartingVelocity.FromMPH();
	}
}
