// Stands in for the on-screen joystick and buttons packages (CnControls, CrossPlatformInput):
// the host sets axes and presses buttons as the on-screen controls would.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new();

        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void Reset() => axes.Clear();
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, int> downFrame = new();
        static readonly HashSet<string> held = new();

        public static bool GetButtonDown(string name) => downFrame.GetValueOrDefault(name, -1) == Time.frameCount;
        public static bool GetButton(string name) => held.Contains(name);

        public static void SetButtonDown(string name)
        {
            downFrame[name] = Time.frameCount + 1;
            held.Add(name);
        }

        public static void SetButtonUp(string name) => held.Remove(name);
        /// <summary>
        /// Ignores both arguments; the Standard Assets manager sets the named virtual axis.
        /// </summary>
        public static void SetAxis(string name, float value) { }

        public static void Reset()
        {
            downFrame.Clear();
            held.Clear();
        }
    }
}
