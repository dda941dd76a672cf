/*
 * Moves the rigidbody's center of mass to a marker, converted into local space as
 * Rigidbody.centerOfMass expects.
 */
using UnityEngine;

public class SetCOM : MonoBehaviour
{
	[SerializeField]
	private Transform centerOfMass;

	private void Awake()
	{
		GetComponent<Rigidbody>().centerOfMass = transform.InverseTransformPoint(centerOfMass.position);
	}

	private void Reset()
	{
		centerOfMass = transform.FindChild("COM");
	}
}
