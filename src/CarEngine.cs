/*
 * Base for wheel-collider vehicles that turns steer, throttle and brake inputs into steer angle,
 * motor torque and brake torque on pairs of wheels. A subclass drives it each frame: ProgressSteer
 * sets the steering range from Speed, Drive applies inputs, and in the physics step HandleSpeed
 * refreshes Speed in mph and caps velocity while AntiRoll pushes against body lean. Speed is
 * shared between HandleSpeed and ProgressSteer, and WheelCount is set in Awake, so Awake must run
 * before Drive. Reversal from ReversingVehicle also resets the wheel colliders.
 */
using UnityEngine;
using System;

/// <summary>
/// Inherits stuck detection and the Reversing flag; Reverse is overridden here to cycle the wheel
/// colliders.
/// </summary>
public class CarEngine : ReversingVehicle {
	public float SteerAngle;

	public float Speed { get; protected set; }
	public float RawSpeed { get { return LocalRigidbody.velocity.magnitude; } } //no conversion

	[SerializeField] protected bool SnapSteer;
	[SerializeField] protected float MaxSteer = 25f;
	[SerializeField] protected float EngineTorque = 600f;
	[SerializeField] protected float BrakeTorque = 450f;
	[SerializeField] protected float AntiRollForce = 15000f;
	public float TopSpeed = 100f;

	[SerializeField] public WheelPair[] wheels;
	[Serializable] public class WheelPair {
		public WheelCollider LeftWheel;
		public WheelCollider RightWheel;
		public bool Steer;
		public bool Motor;
	}

	/// <summary>
	/// Steering range in degrees used by Drive; it stays at 10 until ProgressSteer first runs.
	/// </summary>
	protected float currentSteer = 10f;
	
	protected float EngineRPM;
	
	[SerializeField] public Transform COM;

	protected Transform LocalTransform;

	protected int WheelCount;

	/// <summary>
	/// WheelCount is cached here and only Drive and SetBrake loop over it, so wheels added to the
	/// array later are ignored by them.
	/// </summary>
	protected void Awake () {
		WheelCount = wheels.Length;
		LocalTransform = transform;
		//shift center of mass
		if (COM != null) {
			// The marker's local position is multiplied axis by axis by the object's local scale;
			// for example, a marker at (0, -0.5, 0) on an object scaled 2 gives a center of mass
			// of (0, -1, 0).
			LocalRigidbody.centerOfMass = new Vector3(COM.localPosition.x * transform.localScale.x, COM.localPosition.y * transform.localScale.y, COM.localPosition.z * transform.localScale.z);
		}
	}
	/// <summary>
	/// Multiplies the current value, so the effect compounds: two calls with 1.5 give 2.25 times
	/// the starting top speed. SetAccelerationMultiplier behaves the same for EngineTorque.
	/// </summary>
	public void SetTopSpeedMultiplier(float multiplier) {
		TopSpeed *= multiplier;
	}
	public void SetAccelerationMultiplier(float multiplier) {
		EngineTorque *= multiplier;
	}
	private float _brakeMultiplier;
	/// <summary>
	/// Unlike the other two setters, this replaces the stored value instead of compounding it.
	/// </summary>
	public void SetBrakeMultiplier(float multiplier) {
		_brakeMultiplier = multiplier;
	}
	protected void ToggleWheels(bool enabled) {
		for (int i = 0; i < wheels.Length; i++) {
			wheels[i].LeftWheel.enabled = enabled;
			wheels[i].RightWheel.enabled = enabled;
		}
	}
	public void Drive(float accel, float steer, float brake) {
		SteerAngle = currentSteer * steer;
		float Torque = EngineTorque * accel;
		// The brake multiplier is added to the brake input, not multiplied, so it acts as a
		// constant brake: with brake 0 and a multiplier of 0.1, every wheel gets 45 torque from
		// the default BrakeTorque.
		float BrakeAmount = (brake + _brakeMultiplier) * BrakeTorque;

		for (int i = 0; i < WheelCount; i++) {
			WheelPair wheel = wheels[i];
			if (wheel.Steer) {
				wheel.LeftWheel.steerAngle = SteerAngle;
				wheel.RightWheel.steerAngle = SteerAngle;
			}
			if (wheel.Motor) {
				wheel.LeftWheel.motorTorque = Torque;
				wheel.RightWheel.motorTorque = Torque;
			}
			// Brake torque goes to every pair, while steering and motor torque go only to pairs
			// flagged Steer or Motor.
			wheel.LeftWheel.brakeTorque = BrakeAmount;
			wheel.RightWheel.brakeTorque = BrakeAmount;
		}
	}
	protected override void Reverse() {
		base.Reverse();
		CycleWheels();
	}
	protected override void StopReverse() {
		base.StopReverse();
	}
	private void CycleWheels() {
		ToggleWheels(false);
		ToggleWheels(true);
	}

	private WheelPair _wheelPair;
	protected void AntiRoll(bool simple) {
		if (simple) {
			// The simple mode skips per-wheel checks and adds a constant downward force of
			// AntiRollForce / 8, which is 1875 with the default.
			LocalRigidbody.AddForce(-transform.up * (AntiRollForce / 8f));
		} else {
			WheelHit groundHit;

			for (int i = 0; i < wheels.Length; i++) {
				float leftTravel = 1f;
				float rightTravel = 1f;
				_wheelPair = wheels[i];
				bool leftGroundHit = _wheelPair.LeftWheel.GetGroundHit(out groundHit);
				if (leftGroundHit) {
					// Suspension travel as a fraction of suspensionDistance: the depth of the
					// contact point below the wheel center, minus the radius. A wheel with no
					// ground contact keeps the default of 1.
					leftTravel = (-_wheelPair.LeftWheel.transform.InverseTransformPoint(groundHit.point).y - _wheelPair.LeftWheel.radius) / _wheelPair.LeftWheel.suspensionDistance;
				}
				bool rightGroundHit = _wheelPair.RightWheel.GetGroundHit(out groundHit);
				if (rightGroundHit) {
					rightTravel = (-_wheelPair.RightWheel.transform.InverseTransformPoint(groundHit.point).y - _wheelPair.RightWheel.radius) / _wheelPair.RightWheel.suspensionDistance;
				}

				// Example: left travel 0.2, right 0.6 gives (0.2 - 0.6) * 15000 = -6000, so the
				// left wheel is pushed up by 6000 and the right pushed down by 6000.
				float AntiRoll = (leftTravel - rightTravel) * AntiRollForce;

				if (leftGroundHit) {
					LocalRigidbody.AddForceAtPosition(_wheelPair.LeftWheel.transform.up * -AntiRoll, _wheelPair.LeftWheel.transform.position);
				}
				if (rightGroundHit) {
					LocalRigidbody.AddForceAtPosition(_wheelPair.RightWheel.transform.up * AntiRoll, _wheelPair.RightWheel.transform.position);
				}
			}
		}
	}

	private void SetBrake(float brakeAmount) {
		float BrakeAmount = (brakeAmount + _brakeMultiplier) * BrakeTorque;
		for (int i = 0; i < WheelCount; i++) {
			WheelPair wheel = wheels[i];
			wheel.LeftWheel.brakeTorque = BrakeAmount;
			wheel.RightWheel.brakeTorque = BrakeAmount;
		}
	}

	protected void ProgressSteer() {
		if (SnapSteer) {
			currentSteer = MaxSteer;
		} else
			currentSteer = Mathf.Lerp(MaxSteer, 2f, Speed / (TopSpeed - 20f));
	}

	protected void HandleSpeed() {
		// Speed keeps the uncapped value for this step, so it can briefly read above TopSpeed.
		Speed = LocalRigidbody.velocity.magnitude.ToMPH();
		if (Speed > TopSpeed)
			LocalRigidbody.velocity = TopSpeed.FromMPH() * LocalRigidbody.velocity.normalized;
	}
}
