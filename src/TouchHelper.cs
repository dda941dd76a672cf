using UnityEngine;

/// <summary>
/// Picks the touch that looking may use: the on-screen joystick takes the left part of the screen.
/// </summary>
public static class TouchHelper
{
    /// <summary>
    /// The share of the screen's width, from the left, that the joystick covers.
    /// </summary>
    public const float JoystickWidth = 0.4f;

    public static Touch? GetUsableTouch()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);

            if (touch.position.x > Screen.width * JoystickWidth)
            {
                return touch;
            }
        }

        return null;
    }
}
