// Stand-in for the Standard Assets' UnityStandardAssets.CrossPlatformInput: the virtual axes and
// buttons that the game's on-screen joystick and buttons would set. The host sets them; a button
// is "up" only in the frame of its release.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> pendingUps = new HashSet<string>(), ups = new HashSet<string>();

        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0f; }
        public static bool GetButtonUp(string name) { return ups.Contains(name); }

        public static void SetAxis(string name, float value) { axes[name] = value; }

        /// <summary>Releases the button in the next frame.</summary>
        public static void SetButtonUp(string name) { pendingUps.Add(name); }

        internal static void BeginFrame() { ups = pendingUps; pendingUps = new HashSet<string>(); }
        internal static void EndFrame() { ups = new HashSet<string>(); }
    }
}
