/*
 * Turns look input into yaw on a character transform and pitch on a camera transform. Target
 * rotations build up across calls and are written to both transforms, with the pitch clamped. Init
 * must run first to seed both targets from the current local rotations. The invert flags are
 * static, so they apply to every instance at once.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[System.Serializable]
public class MouseLook {
	private const string AxisX = "Look X";
	private const string AxisY = "Look Y";

	public float XSensitivity = 2f;
	public float YSensitivity = 2f;
	public bool clampVerticalRotation = true;
	public float MinimumX = -90F;
	public float MaximumX = 90F;

	/// <summary>
	/// Static: changing this flips the horizontal look direction for all users of this class.
	/// </summary>
	public static bool invertX = true;
	public static bool invertY;
	
	Quaternion m_CharacterTargetRot;
	Quaternion m_CameraTargetRot;
	
	public void Init(Transform character, Transform camera) {
		m_CharacterTargetRot = character.localRotation;
		m_CameraTargetRot = camera.localRotation;
	}

	Touch moveTouch;
	private void PCLookRotation(Transform character, Transform camera) {
		float yRot = CrossPlatformInputManager.GetAxis(AxisX) * XSensitivity * (invertX ? 1 : -1);
		float xRot = CrossPlatformInputManager.GetAxis(AxisY) * YSensitivity * (invertY ? -1 : 1);

		m_CharacterTargetRot *= Quaternion.Euler (0f, yRot, 0f);
		m_CameraTargetRot *= Quaternion.Euler (-xRot, 0f, 0f);
	}
	private void MobileLookRotation(Transform character, Transform camera) {
		Touch? usableTouch = TouchHelper.GetUsableTouch();
		if (usableTouch.HasValue) {
			moveTouch = usableTouch.Value;
			if (moveTouch.phase == TouchPhase.Moved) {
				Vector2 deltaTouchPos = moveTouch.deltaPosition;
				// Touch deltas are scaled by Time.deltaTime, so the turn rate depends on the
				// caller's update rate.
				float yRot = deltaTouchPos.x * XSensitivity * Time.deltaTime;
				yRot = invertX ? yRot : -yRot;
				float xRot = deltaTouchPos.y * YSensitivity * Time.deltaTime;
				xRot = invertY ? xRot : -xRot;

				m_CharacterTargetRot *= Quaternion.Euler(0f, yRot, 0f);
				m_CameraTargetRot *= Quaternion.Euler(xRot, 0f, 0f);
			}
		}
	}

	public void LookRotation (Transform character, Transform camera) {
		// Only the touch path feeds input here.
		MobileLookRotation(character, camera);
		if (clampVerticalRotation)
			m_CameraTargetRot = ClampRotationAroundXAxis (m_CameraTargetRot);
		
		character.localRotation = m_CharacterTargetRot;
		camera.localRotation = m_CameraTargetRot;
	}

	Quaternion ClampRotationAroundXAxis (Quaternion q) {
		// Dividing by w makes x equal the tangent of half the pitch angle, so Atan gives the angle
		// back. For example, x/w = tan(30°) gives 60 degrees. A result of 100 would clamp to 90
		// and write x = tan(45°) = 1.
		q.x /= q.w;
		q.y /= q.w;
		q.z /= q.w;
		q.w = 1.0f;
		
		float angleX = 2.0f * Mathf.Rad2Deg * Mathf.Atan (q.x);
		angleX = Mathf.Clamp (angleX, MinimumX, MaximumX);
		q.x = Mathf.Tan (0.5f * Mathf.Deg2Rad * angleX);
		return q;
	}
}
