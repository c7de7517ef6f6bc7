// Stand-in for the Unity engine (UnityEngine.Events, UnityEngine.Analytics, UnityEngine.XR):
// UnityAction and UnityEvent with 0 to 3 arguments, a local Analytics record. Plain own code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    // Listeners are called in the order added; Invoke walks a copy, so a listener may add or remove.
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1>
    {
        private readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();

        public void AddListener(UnityAction<T0, T1> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> call in calls.ToArray())
            {
                call(arg0, arg1);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2>
    {
        private readonly List<UnityAction<T0, T1, T2>> calls = new List<UnityAction<T0, T1, T2>>();

        public void AddListener(UnityAction<T0, T1, T2> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (UnityAction<T0, T1, T2> call in calls.ToArray())
            {
                call(arg0, arg1, arg2);
            }
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        static Analytics()
        {
            EngineHost.Resetting += () => Events.Clear();
        }

        // Host side, not Unity's API: the names of the custom events. Nothing is sent.
        public static readonly List<string> Events = new List<string>();

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Events.Add(customEventName);
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.XR
{
    // Holds the namespace so that `using UnityEngine.XR;` compiles; nothing is used from it.
    internal static class XRPlaceholder
    {
    }
}
