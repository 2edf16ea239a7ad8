// Stand-ins for Firebase Analytics and the Facebook SDK, which are not on this machine: each call
// is logged to the console. And for Google Play Games: Activate and DebugLogEnabled only.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void SetUserId(string id) => UnityEngine.Debug.Log($"[analytics] user {id}");
        public static void LogEvent(string name) => UnityEngine.Debug.Log($"[analytics] {name}");
        public static void LogEvent(string name, string parameterName, string parameterValue) => UnityEngine.Debug.Log($"[analytics] {name} {parameterName}={parameterValue}");
        public static void LogEvent(string name, string parameterName, int parameterValue) => UnityEngine.Debug.Log($"[analytics] {name} {parameterName}={parameterValue}");
    }
}

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            UnityEngine.Debug.Log("[facebook] init");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => UnityEngine.Debug.Log("[facebook] activate app");
    }
}

namespace GooglePlayGames
{
    public static class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;

        public static void Activate() { }
    }
}
