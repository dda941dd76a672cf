/*
 * Detects when a vehicle has been nearly stopped for a while and flips the Reversing flag on for a
 * fixed time. A subclass calls CheckReverse every frame. Reverse sets the flag and schedules
 * StopReverse by name through Invoke. LocalRigidbody finds and caches the Rigidbody on first use.
 */
using UnityEngine;

public class ReversingVehicle : MonoBehaviour {
	private const float MPHReverseThreshold = 5f;
	private const float CheckReverseTime = 0.75f;
	private const string StopReverseKey = "StopReverse";

	[SerializeField] protected float ReverseTime = 0.5f;

	public bool Reversing;

	private bool counting;

	private float reverseTimer;

	private Rigidbody _localRigidbody;
	protected Rigidbody LocalRigidbody {
		get {
			if (_localRigidbody == null) {
				_localRigidbody = GetComponent<Rigidbody>();
			}
			return _localRigidbody;
		}
	}

	void OnDisable() {
		// Cancels any pending StopReverse and clears the flag, so the vehicle starts going forward
		// when re-enabled.
		CancelInvoke(StopReverseKey);
		StopReverse();
	}
	protected void CheckReverse() {
		// Only the world-space x and z velocity are tested; vertical motion does not count.
		float absXVelMph = Mathf.Abs(LocalRigidbody.velocity.x).ToMPH();
		float absZVelMph = Mathf.Abs(LocalRigidbody.velocity.z).ToMPH();

		if (!Reversing) {
			if ((absXVelMph < MPHReverseThreshold) && (absZVelMph < MPHReverseThreshold)) {
				if (!counting) {
					reverseTimer = Time.time;
					counting = true;
				}
			} else {
				if (counting) {
					counting = false;
				}
			}

			// Example: if both horizontal speeds stay under 5 mph from time 10.0, the next check
			// after 10.75 triggers Reverse. Any faster frame before then clears counting and
			// restarts the wait.
			if (Time.time - reverseTimer > CheckReverseTime && counting) {
				counting = false;
				Reverse();
			}
		}
	}
	protected virtual void StopReverse() {
		Reversing = false;
	}
	protected virtual void Reverse() {
		this.Reversing = true;
		Invoke(StopReverseKey, ReverseTime);
	}
}
