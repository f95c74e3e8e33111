// Stand-in for the Unity engine's Input, KeyCode, Screen, SleepTimeout and GUIUtility. A headless
// machine has no pointer, keys or display: nothing is pressed, the pointer rests at zero, and the
// screen is 1280x720 unless SetResolution changes it. The copy buffer is kept in memory.

namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        // Seconds before the display dims, or a SleepTimeout value.
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }
}
