using UnityEngine;

public class RotorRotator : MonoBehaviour {

	[SerializeField]
	private Vector3 rotateSpeed = new Vector3(0, 1, 0);
	
	// Update is called once per frame
	void Update () 
	{
		// The speed is given in degrees per second.
		transform.Rotate (rotateSpeed * Time.deltaTime);
	}
}
