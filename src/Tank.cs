/*
 * Points a turret by yaw and its barrel by pitch through MouseLook, with pitch limits taken from
 * the inspector. Sensitivity is forced to 50 and -50 every LateUpdate; the negative Y reverses the
 * pitch direction. The rotation is applied in FixedUpdate, so the touch deltas are scaled by the
 * fixed timestep.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Tank : MonoBehaviour {
	[SerializeField] private StateObjectBase _state;

	[SerializeField] private Transform _turret;
	[SerializeField] private Transform _barrel;
	private MouseLook _mouseLook;

	[SerializeField] private float _minX;
	[SerializeField] private float _maxX;
	void Start () {
		SetupMouseLook();
	}

	void SetupMouseLook() {
		_mouseLook = new MouseLook();
		_mouseLook.Init(_turret, _barrel);
		_mouseLook.MaximumX = _maxX;
		_mouseLook.MinimumX = _minX;
	}
	
	void AdjustMouseLook() {
		_mouseLook.XSensitivity = 50f;
		_mouseLook.YSensitivity = -50f;
	}

	void LateUpdate() {
		AdjustMouseLook();
	}

	void FixedUpdate () {
		RotateView();
	}

	private void RotateView() {
		_mouseLook.LookRotation(_turret, _barrel);
	}


}
