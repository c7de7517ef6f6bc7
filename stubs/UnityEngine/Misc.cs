// Stand-in for the Unity engine (UnityEngine): Debug, the inspector attributes, HideFlags, KeyCode,
// Application and RenderSettings. Plain own code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Writes to standard error only when the environment variable UNITY_LOG is 1; quiet otherwise.
    public static class Debug
    {
        private static void Write(string kind, object message)
        {
            if (Environment.GetEnvironmentVariable("UNITY_LOG") == "1")
            {
                Console.Error.WriteLine(kind + message);
            }
        }

        public static void Log(object message) => Write("", message);
        /// <summary>
        /// The context is ignored here; in Unity it is the object the console selects when the
        /// entry is clicked.
        /// </summary>
        public static void Log(object message, Object context) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);

        // Pauses the editor in Unity; nothing to pause here.
        public static void Break() => Write("", "Debug.Break");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }



    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        NotEditable = 8
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Application
    {
        static Application()
        {
            EngineHost.Resetting += () => OpenedUrls.Clear();
        }

        /// <summary>
        /// A fixed value here; Unity returns the version set in the project's player settings.
        /// </summary>
        public static string version => "1.0";

        // Host side, not Unity's API: the urls OpenURL was asked for. Nothing is opened.
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
        }
    }

    public static class RenderSettings
    {
        private static readonly Color defaultAmbient = new Color(0.212f, 0.227f, 0.259f);

        static RenderSettings()
        {
            EngineHost.Resetting += () => ambientLight = defaultAmbient;
        }

        public static Color ambientLight { get; set; } = defaultAmbient;
    }
}
