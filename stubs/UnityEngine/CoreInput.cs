// Stand-in for the Unity engine (UnityEngine): time, input and screen as the scripts read them.
// EngineHost sets what they report.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Touch[] currentTouches = new Touch[0];
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        // Pressed since the last frame ended.
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount => currentTouches.Length;
        public static Touch[] touches => (Touch[])currentTouches.Clone();
        // The host has touches and keys only: no mouse, so no button is ever down.
        public static Vector3 mousePosition => Vector3.zero;

        public static Touch GetTouch(int index)
        {
            return currentTouches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static float dpi => 160f;
    }
}
