// Stand-in for Unity's Screen, Input, Touch, KeyCode, SystemInfo and LayerMask as plain settable state (headless engine for .NET; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public override string ToString()
        {
            return width + " x " + height;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size and dpi are settable, with fixed defaults, here, while Unity's width, height
        /// and dpi are read-only values from the display.
        /// </summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static float dpi { get; set; } = 320f;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height }; }
        }

        public static Resolution[] resolutions
        {
            get { return new[] { currentResolution }; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        D = 100,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        LeftShift = 304,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static int s_EdgeFrame = -1;

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches == null ? 0 : touches.Length; } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return touches[index];
        }

        /// <summary>
        /// Unity has no such setter. Here, GetKeyUp sees a key release only in the frame it
        /// targets: the current frame when called inside a frame, otherwise the next one.
        /// </summary>
        public static void SetKey(KeyCode key, bool down)
        {
            int target = EngineLoop.s_InFrame ? Time.frameCount : Time.frameCount + 1;
            if (s_EdgeFrame != target)
            {
                s_EdgeFrame = target;
                s_Up.Clear();
            }
            if (down)
            {
                s_Held.Add(key);
            }
            else if (s_Held.Remove(key))
            {
                s_Up.Add(key);
            }
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Held.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_EdgeFrame == Time.frameCount && s_Up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        /// <summary>
        /// Axes jump straight to -1, 0 or 1 and the scroll wheel always reads 0 here, whereas
        /// Unity's default Horizontal and Vertical axes ramp smoothly.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S);
                case "Mouse ScrollWheel":
                    return 0f;
                default:
                    throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        private static float KeyAxis(KeyCode key, KeyCode alternative)
        {
            return GetKey(key) || GetKey(alternative) ? 1f : 0f;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Headless PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string deviceUniqueIdentifier
        {
            get
            {
                string seed = Environment.MachineName + "/" + Environment.UserName;
                return new Guid(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(seed))).ToString("N");
            }
        }
    }
}
