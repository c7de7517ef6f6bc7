/*
 * Checks and fixes Firebase dependencies at start and stores the default app in the static App
 * when they are available.
 */
using System;
using Firebase;
using UnityEngine;
using UnityEngine.Analytics;

public class FirebaseLoader : MonoBehaviour {
    public static Firebase.FirebaseApp App;
    void Start() {
        // The result arrives asynchronously, so App stays null until then and after a failure.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith((task) => {
            var dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available) {
                App = Firebase.FirebaseApp.DefaultInstance;
            } else {
                Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                Analytics.CustomEvent("Firebase_dependency_fail");
            }
        });
    }
}
