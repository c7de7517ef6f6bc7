// Stand-in for the Firebase analytics service (Firebase.Analytics): LogEvent records each event
// with its parameters in memory (Events, for the host and tests); nothing is sent.
// Events is emptied when the engine host resets.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; }
        public string Value { get; }

        public Parameter(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }

    // One logged event (host side, not the service's API).
    public class LoggedEvent
    {
        public string Name { get; }
        public IReadOnlyList<Parameter> Parameters { get; }

        public LoggedEvent(string name, Parameter[] parameters)
        {
            Name = name;
            Parameters = parameters;
        }

        public string this[string parameterName]
        {
            get
            {
                foreach (Parameter p in Parameters)
                {
                    if (p.Name == parameterName)
                    {
                        return p.Value;
                    }
                }
                return null;
            }
        }
    }

    public static class FirebaseAnalytics
    {
        public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();

        static FirebaseAnalytics()
        {
            EngineHost.Resetting += () => Events.Clear();
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Events.Add(new LoggedEvent(name, (Parameter[])(parameters ?? new Parameter[0]).Clone()));
        }
    }
}
