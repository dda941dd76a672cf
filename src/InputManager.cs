/*
 * Names the input axes and buttons shared across the game and, each frame after updates while the
 * game state reports OnTheLam, turns released switch buttons into state or camera switches.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class InputManager : MonoBehaviour {    
    #region Actions
    public const string HorizontalJoystickAxis = "Horizontal";
    public const string VerticalJoystickAxis = "Vertical";
    public const string HorizontalLookAxis = "Mouse X";
    public const string VerticalLookAxis = "Mouse Y";
    public const string HorizontalCarAxis = "CarHorizontal";
    public const string VerticalCarAxis = "CarVertical";
    public const string SwitchCameraView = "SwitchCamera";
    public const string SwitchStateKey = "SwitchState";
    public const string FireWeaponKey = "FireWeapon";
    public const string JumpKey = "Jump";
    public const string BrakeKey = "Brake";
    #endregion

	private void LateUpdate()
	{        
        if (!GameStateManager.Instance.CurrentGameState.OnTheLam()) { return; }

        // GetButtonUp is true only in the frame of release, so a held button triggers one switch.
        if (CrossPlatformInputManager.GetButtonUp(SwitchStateKey))
		{
			GameManager.Instance.Switch();
		}

		if (CrossPlatformInputManager.GetButtonUp(SwitchCameraView))
		{
			GameManager.Instance.SwitchCameraView();
		}
	}
}
