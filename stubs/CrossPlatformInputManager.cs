// Stand-in for CrossPlatformInputManager of Unity's Standard Assets: virtual axes and buttons that
// the example sets from typed commands.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static Dictionary<string, float> axes = new Dictionary<string, float>();
        private static HashSet<string> buttons = new HashSet<string>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;
        public static void SetAxis(string name, float value) => axes[name] = value;

        /// <summary>True in the frame after SetButtonDown.</summary>
        public static bool GetButtonDown(string name) => buttons.Contains(name);
        public static void SetButtonDown(string name) => buttons.Add(name);

        /// <summary>The loop clears the presses at the end of each frame, and the axes too on a reset.</summary>
        internal static void Clear(bool axesToo)
        {
            buttons.Clear();
            if (axesToo)
            {
                axes.Clear();
            }
        }
    }
}
