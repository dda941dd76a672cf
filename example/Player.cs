using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// A player's hands on the stand-in: taps on the menus' buttons, the virtual axes and buttons, and
/// touches for swiping and looking. Each action then lets the game run.
/// </summary>
public static class Player
{
    /// <summary>
    /// Starts the game as on a new device: a fresh data folder, with a returning player's save
    /// holding that cash and owning and using that vehicle when cash is given, then the scene
    /// loads and runs a moment.
    /// </summary>
    public static void Start(int cash = -1, string vehicle = "sedan")
    {
        Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-" + System.Guid.NewGuid().ToString("N"));
        Time.timeScale = 1f;
        foreach (var axis in new[] { InputManager.HorizontalJoystickAxis, InputManager.VerticalJoystickAxis, InputManager.HorizontalCarAxis })
            Axis(axis, 0f);
        Engine.RegisterScene(GameScene.Name, GameScene.Build);
        if (cash >= 0)
        {
            SaveData.CurrentSave = new SaveData(vehicle) { Cash = cash };
            DataSaver.Save();
        }
        Engine.LoadScene(GameScene.Name);
        Engine.Run(0.5f);
    }

    public static T Find<T>(string name) where T : Component
    {
        var go = GameObject.Find(name);
        return go == null ? null : go.GetComponent<T>();
    }

    /// <summary>What a text on the screen shows, or null when it isn't shown.</summary>
    public static string Text(string name)
    {
        var text = Find<Text>(name);
        return text == null ? null : text.text;
    }

    /// <summary>Taps a button on the screen, then waits for the menus' fades.</summary>
    public static void Tap(string button)
    {
        Find<Button>(button).onClick.Invoke();
        Engine.Run(0.6f);
    }

    /// <summary>Presses and releases a HUD button (a CrossPlatformInput button).</summary>
    public static void Press(string button)
    {
        CrossPlatformInputManager.SetButtonUp(button);
        Engine.Run(0.1f);
    }

    public static void Axis(string axis, float value) { CrossPlatformInputManager.SetAxis(axis, value); }

    /// <summary>Drags a finger across the screen by dx, dy pixels, starting at x, over the given frames.</summary>
    public static void Drag(float x, float dx, float dy, int frames)
    {
        var at = new Vector2(x, Screen.height / 2f);
        var step = new Vector2(dx / frames, dy / frames);
        Input.SetTouches(new Touch { phase = TouchPhase.Began, position = at });
        Engine.Frame(Engine.FrameTime);
        for (int i = 0; i < frames; i++)
        {
            at += step;
            Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = at, deltaPosition = step, deltaTime = Engine.FrameTime });
            Engine.Frame(Engine.FrameTime);
        }
        Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = at });
        Engine.Frame(Engine.FrameTime);
    }

    /// <summary>A swipe across the store's carousel, then a wait for the carousel to settle.</summary>
    public static void Swipe(float dx)
    {
        Drag(Screen.width / 2f, dx, 0f, 5);
        Engine.Run(1f);
    }

    /// <summary>Looks around by dragging on the right of the screen, away from the joystick.</summary>
    public static void Look(float dx, float dy, int frames = 10) { Drag(Screen.width * 0.75f, dx, dy, frames); }
}
