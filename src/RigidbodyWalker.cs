/*
 * First-person walker built on a Rigidbody with its own gravity. Update applies touch look through
 * MouseLook and latches a jump-button release. FixedUpdate decides whether the walker is grounded,
 * steers velocity toward the input, jumps on a latched release, then adds gravity. Grounded comes
 * both from a short downward raycast and from OnCollisionStay, and is cleared at the end of each
 * physics step.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Rigidbody))]
public class RigidbodyWalker : MonoBehaviour {
	/// <summary>
	/// Set in Awake; if several walkers exist, the last one to wake is stored.
	/// </summary>
	public static RigidbodyWalker Instance;

	public bool Grounded;

	[SerializeField] public float speed = 10f;
	[SerializeField] public float gravity = 10f;
	[SerializeField] public float maxVelocityChange = 10f;
	[SerializeField] public float sideMultiplier = 0.5f;
	[SerializeField] public float maxFaceAngle = 30f;
	[SerializeField] public float raycastDistance = 0.1f;
	[SerializeField] public bool canJump = true;
	[SerializeField] public float jumpHeight = 2f;

	/// <summary>
	/// Uses the full velocity, vertical included, divided by speed.
	/// </summary>
	public float NormalizedSpeed { get { return _rigidbody.velocity.magnitude / speed; } }
	private Rigidbody _rigidbody;
	private MouseLook _mouseLook;

	[SerializeField] private Transform _cameraPos;

	private CapsuleCollider coll;
	private Vector3 _origin;
	private bool _jumpReleased;

	void Awake() {
		Instance = this;
		_rigidbody = GetComponent<Rigidbody>();
		_rigidbody.freezeRotation = true;
		_rigidbody.useGravity = false;
		coll = GetComponent<CapsuleCollider>();
		// Offset of half the capsule height, used so the ground ray starts at the capsule's bottom
		// when the pivot is at its center.
		_origin = new Vector3(0, coll.height / 2, 0);
	}
	void Start() {
		SetupMouseLook();
	}
	void SetupMouseLook() {
		_mouseLook = new MouseLook();
		_mouseLook.Init(transform, _cameraPos);
	}

	void Update() {
		// Sensitivity is copied every frame, so a changed setting applies at once.
		_mouseLook.XSensitivity = GameManager.Instance.Sensitivity;
		_mouseLook.YSensitivity = GameManager.Instance.Sensitivity;
		_mouseLook.LookRotation(transform, _cameraPos);
		// A release is kept for the next physics step, since a frame may run none.
		if (CrossPlatformInputManager.GetButtonUp(InputManager.JumpKey)) _jumpReleased = true;
	}
	void FixedUpdate() {
		RaycastHit info;
		// On a miss the flag is left as is, so a contact reported by OnCollisionStay still counts.
		// A hit on a slope steeper than maxFaceAngle clears it.
		if (Physics.Raycast(transform.position - _origin, -Vector3.up, out info, raycastDistance)) {
			if (Vector3.Angle(info.normal, Vector3.up) > maxFaceAngle) {
				Grounded = false;
			} else {
				Grounded = true;
			}
		}

		if (Grounded) {
			// Calculate how fast we should be moving
			Vector3 targetVelocity = new Vector3(CrossPlatformInputManager.GetAxis(InputManager.HorizontalJoystickAxis) * sideMultiplier, 0, CrossPlatformInputManager.GetAxis(InputManager.VerticalJoystickAxis));
			targetVelocity = transform.TransformDirection(targetVelocity);
			targetVelocity *= speed;
			
			// Apply a force that attempts to reach our target velocity
			Vector3 velocity = _rigidbody.velocity;

			Vector3 velocityChange = (targetVelocity - velocity);
			velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
			velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
			// Vertical change is dropped so walking never fights gravity or a jump.
			velocityChange.y = 0;
			_rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
			
			// Jump
			if (canJump && _jumpReleased) {
				// A jump fires on button release, not on press. Jump speed is sqrt(2 * jumpHeight
				// * gravity): with 2 and 10 that is sqrt(40), about 6.32.
				_rigidbody.velocity = new Vector3(velocity.x, CalculateJumpVerticalSpeed(), velocity.z);
			}
		}
		
		// Cleared every step so a stale contact cannot keep the walker grounded. Collision
		// callbacks from the physics step set it again before the next FixedUpdate.
		Grounded = false;
		_jumpReleased = false;
		// A force of gravity times mass gives a downward acceleration equal to gravity, whatever
		// the mass.
		_rigidbody.AddForce(new Vector3(0, -gravity * _rigidbody.mass, 0));
	}
	
	float CalculateJumpVerticalSpeed () {
		return Mathf.Sqrt(2f * jumpHeight * gravity);
	}
	
	void OnCollisionStay(Collision coll) {
		Grounded = true;
	}
}
