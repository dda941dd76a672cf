/*
 * Aims a turret, and a barrel if one is set, at the lead point where a projectile fired from
 * FirePoint would meet its target. With TargetType.Player, the target is the player's Rigidbody,
 * picked up on game-state events in a chasing state. With ClosestAI, a repeating search replaces
 * the target every targetSearchRate seconds. The _ready flag gates all aiming in LateUpdate.
 */
using UnityEngine;

public class TargetFinder : MonoBehaviour {

	private string SetAIDestName = "SetAIDest";

	[SerializeField] protected TargetType Target;
	[SerializeField] protected CarEngine Car;
	[SerializeField] protected bool useBrakes;
	[SerializeField] protected Transform Turret;
	[SerializeField] protected Transform Barrel;
	[SerializeField] protected Transform FirePoint;
	[SerializeField] protected float ProjectileSpeed = 600f;
	[SerializeField] private bool InvertLook;
	[SerializeField] private float rotateSpeed = 10f;

	[SerializeField] private float minDist = 20f;
	[SerializeField] private float maxDist = 250f;

	[SerializeField] private float maxAngle = 35f;

	[SerializeField] private float targetSearchRate = 0.1f;

	[SerializeField] private bool includePlayer = true;

	[SerializeField] private Vector3 turretScalar = new Vector3(0f, 1f, 0f);
	[SerializeField] private Vector3 barrelScalar = new Vector3(1f, 0f, 0f);

	bool _ready;

	void OnEnable() {
		GameStateManager.OnGameStateChange += SetNewState;
		GameManager.StateSwitch += SetNewState;

		// Applies the current state once, since the subscriptions only catch later changes.
		SetNewState(GameStateManager.Instance.CurrentGameState);

		if (Target == TargetType.ClosestAI) {
			_ready = true;
			// The first search runs only after one interval, so until then the turret uses the
			// no-target direction.
			InvokeRepeating(SetAIDestName, targetSearchRate, targetSearchRate);
		}
	}
	void OnDisable() {
		GameStateManager.OnGameStateChange -= SetNewState;
		GameManager.StateSwitch -= SetNewState;
		CancelInvoke(SetAIDestName);
	}
	private void SetNewState(StateObjectBase obj) {
		// Ignores its argument and re-reads the current game state.
		SetNewState(GameStateManager.Instance.CurrentGameState);
	}
	private void SetNewState(GameState state) {
		// Only Player targeting reacts, and only in states where OnTheLam is true. In other states
		// _ready keeps its previous value.
		if (Target != TargetType.Player || !state.OnTheLam()) return;
		if (!GameManager.Instance.CanChase) {
			_ready = false;
			return;
		} else {
			_ready = true;
			_target = GameManager.Instance.Target.GetComponent<Rigidbody>();
		}
	}

	private Rigidbody _target;
	private Vector3 _rotationVector;
	private Vector3 _targetVelocity;
	private Vector3 _targetPosition;
	private Vector3 _vec;
	void LateUpdate () {
		if (!_ready) return;
		if (_target != null) {
			_targetVelocity = _target.velocity;
			_targetPosition = _target.position;

			Vector3 toTarget = _targetPosition - FirePoint.position;
			// These are the quadratic coefficients for a time t at which the target, moving at
			// constant velocity, is exactly ProjectileSpeed * t from the fire point.
			float a = Vector3.Dot(_targetVelocity, _targetVelocity) - ProjectileSpeed * ProjectileSpeed;
			float b = 2 * Vector3.Dot(_targetVelocity, toTarget);
			float c = Vector3.Dot(toTarget, toTarget);

			float t1 = (-b) / (2 * a);
			float t2 = Mathf.Sqrt((b * b) - (4 * a * c)) / (2 * a);

			float time1 = t1 - t2;
			float time2 = t1 + t2;
			float smallest;
			// Example: a still target 300 away with speed 600 gives a = -360000, b = 0 and c =
			// 90000. That yields t1 = 0 and t2 = -0.5, so time1 = 0.5 and time2 = -0.5. Since
			// time2 is not positive, 0.5 seconds is chosen, which is 300 / 600.
			if (time1 > time2 && time2 > 0) {
				smallest = time2;
			} else {
				smallest = time1;
			}

			Vector3 Anticipate = _targetPosition + _targetVelocity * smallest;
			// The turret aims at the lead point; InvertLook reverses that, as the vector from the
			// lead point to the turret.
			if (InvertLook) {
				_rotationVector = Turret.position - Anticipate;
			} else {
				_rotationVector = Anticipate - Turret.position;
			}
		} else {
			// This is the negative of this object's forward vector.
			_rotationVector = Turret.position - (Turret.position + transform.forward);
		}
		
		// Moves a fraction deltaTime * rotateSpeed of the way each frame, about 0.17 at 60 fps
		// with the default.
		Turret.rotation = Quaternion.Slerp (Turret.rotation, Quaternion.LookRotation (_rotationVector), Time.deltaTime * rotateSpeed);
		_vec = Turret.localEulerAngles;
		// Scaling the local Euler angles by (0, 1, 0) keeps only local yaw on the turret; the
		// barrel's (1, 0, 0) keeps only its local pitch.
		_vec.Scale(turretScalar);
		Turret.localRotation = Quaternion.Euler(_vec);

		if (Barrel != null) {
			Barrel.rotation = Quaternion.Slerp(Barrel.rotation, Quaternion.LookRotation(_rotationVector), Time.deltaTime * rotateSpeed);
			Vector3 v = Barrel.localEulerAngles;
			v.Scale(barrelScalar);
			Barrel.localRotation = Quaternion.Euler(v);
		}
	}

	void SetAIDest() {
		if (Target == TargetType.ClosestAI) {
			// The search result may be null, in which case LateUpdate falls back to the no-target
			// direction.
			_target = AIVehicle.GetClosestVehicle(transform.position, transform.forward, minDist, maxDist, maxAngle, includePlayer);
		}
	}
}
