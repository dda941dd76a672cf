/*
 * A player state that takes the main camera's pose when entered, then shows its controls and
 * enables its scripts.
 */
using UnityEngine;
using System.Collections;

public class DeadState : StateObjectBase {

	[SerializeField]
	private float _stayTime = 3f;

	public override void Enable(StateObjectBase lastState)
	{
		// Pose is copied before scripts are enabled, so they start from the current view.
		transform.position = GameManager.Instance.MainCamera.transform.position;
		transform.rotation = GameManager.Instance.MainCamera.transform.rotation;
		StartCoroutine(MoveToScene());

		UIManager.Instance.SetControls(ControlsActivated);
		ToggleScripts (true);
	}

	private IEnumerator MoveToScene()
	{		
		yield return new WaitForSeconds (_stayTime);
	}

	public override void Disable(StateObjectBase newState)
	{
		base.Disable (newState);
	}
}
