/*
 * A static facade: Init sets the Firebase user id and starts the Facebook SDK, and the LogEvent
 * overloads pass events straight to FirebaseAnalytics.
 */
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine;

public static class AnalyticsSystem {

    public static void Init(string id) {

        FirebaseAnalytics.SetUserId(id);
        // The second delegate is called when Facebook UI hides or shows the game.
        FB.Init(OnInit, OnApplicationPause);
    }

    public static void LogEvent(string name) {

        FirebaseAnalytics.LogEvent(name);
    }

    public static void LogEvent(string name, string parameterName, string parameterValue) {

        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }

    public static void LogEvent(string name, string parameterName, int parameterValue) {

        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }

    private static void OnInit() {

        if (FB.IsInitialized) {
            FB.ActivateApp();
        }
    }

    private static void OnApplicationPause(bool isGameShown) {

        if (!isGameShown) {
            // Scaled time stays frozen until the game is shown again.
            Time.timeScale = 0;
        } else {
            Time.timeScale = 1;
        }
    }
}
