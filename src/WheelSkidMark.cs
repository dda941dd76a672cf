/*
 * Shows a pooled skid-mark particle system while the sibling wheel collider's sideways slip is
 * above a threshold. Each physics step either plays the effect and moves it to the ground contact,
 * or stops it once until slip rises again. The effect is spawned on enable and recycled on
 * disable.
 */
using UnityEngine;

public class WheelSkidMark : MonoBehaviour {
	private WheelCollider wheelCollider;
	[SerializeField] private ParticleSystem skidMark;
	[SerializeField] private float startSlipValue = 6.5f;

	private ParticleSystem createdSkidMark;
	float wheelSlipAmount;
	bool stopped;
	void OnEnable () {
		wheelCollider = GetComponent<WheelCollider>();
		createdSkidMark = skidMark.Spawn();
	}
	void OnDisable() {
		if (createdSkidMark != null)
			createdSkidMark.Recycle();
	}
	void FixedUpdate () {
		WheelHit corrGroundHit;
		wheelCollider.GetGroundHit (out corrGroundHit);

		// Only sideways slip is tested; its absolute value is used, so skids in either direction
		// count.
		wheelSlipAmount = Mathf.Abs (corrGroundHit.sidewaysSlip);
		if (wheelSlipAmount > startSlipValue) {
			createdSkidMark.Play ();
			createdSkidMark.transform.position = corrGroundHit.point;
			stopped = false;
		} else {
			if (!stopped) {
				// The stopped flag makes Stop run once per skid instead of every step.
				createdSkidMark.Stop();
				stopped = true;
			}
		}
	}
}
