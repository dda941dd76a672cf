/*
 * The player's car, built on CarEngine. Each frame it drives at full throttle forward or, while
 * reversing, backward. Steering comes from the car axis, and a switch to the Chased state is
 * raised when the car goes too fast while no chase is allowed. The physics step runs full
 * anti-roll and the speed cap.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class UserCar : CarEngine {
	[SerializeField] StateObjectBase stateObject;
	[SerializeField] float maxUndetectedSpeed = 40f;
	[SerializeField] float maxCameraSpeed = 45f;
	public float MaxCaptureSpeed = 10f;
	
	WheelHit CorrespondingGroundHit;

	void Awake () {
		base.Awake();
	}
	void OnEnable() {
		// A positive global top speed replaces the inspector value each time the car is enabled.
		if (GameManager.Instance.TopSpeed > 0)
			TopSpeed = GameManager.Instance.TopSpeed;
		ToggleWheels(true);
		LocalRigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
	}
	void OnDisable() {
		LocalRigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
		ToggleWheels(false);
	}

	void LateUpdate () {
		float hAxis = CrossPlatformInputManager.GetAxis(InputManager.HorizontalCarAxis);
		// Throttle is read before CheckReverse, so a reversal triggered this frame takes effect on
		// the next one.
		float throttle = (Reversing ? -1f : 1f) * GameManager.Instance.ThrottleMultiplier;
		
		CheckReverse();

		// Brake input is 0, so only the brake multiplier brakes.
		Drive(throttle, hAxis, 0);

		//check for player detection
		if ((Speed > maxUndetectedSpeed) && !GameManager.Instance.CanChase) {
			GameStateManager.ChangeGameState(GameState.Chased);
		}
	}

	void Update() {
		ProgressSteer();
	}

	void FixedUpdate() {
		AntiRoll(false);
		HandleSpeed();
	}
}
