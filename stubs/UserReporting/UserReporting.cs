// Stand-in for Unity Cloud User Reporting (Unity.Cloud.UserReporting.Plugin and the global
// UserReportingMonitor): Configure makes a local client, Trigger records a report on it;
// nothing is sent. The client is dropped when the engine host resets.
using System.Collections.Generic;
using Unity.Cloud.UserReporting.Plugin;
using UnityEngine;

namespace Unity.Cloud.UserReporting.Plugin
{
    // A recorded report (host side).
    public class UserReport
    {
        public string Summary { get; }
        public float Time { get; }

        public UserReport(string summary, float time)
        {
            Summary = summary;
            Time = time;
        }
    }

    // The local client: keeps the reports it was given.
    public class UserReportingClient
    {
        public List<UserReport> Reports { get; } = new List<UserReport>();
    }

    public static class UnityUserReporting
    {
        public static UserReportingClient CurrentClient { get; private set; }

        static UnityUserReporting()
        {
            EngineHost.Resetting += () => CurrentClient = null;
        }

        public static void Configure()
        {
            CurrentClient = new UserReportingClient();
        }
    }
}

// A monitor that files a report when Trigger is called (subclasses decide when).
// No life-cycle methods here: subclasses define their own Update.
public class UserReportingMonitor : MonoBehaviour
{
    public void Trigger()
    {
        if (UnityUserReporting.CurrentClient == null)
        {
            UnityUserReporting.Configure();
        }
        UnityUserReporting.CurrentClient.Reports.Add(
            new UserReport(GetType().Name + " triggered", Time.time));
    }
}
