// Stand-in for Unity's Debug (to the console), Application (Quit, OpenURL, platform), SystemInfo,
// the inspector attributes and Social sign-in. Sign-in is not rebuilt: with no account on this
// machine Authenticate answers false.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message?.ToString());
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString());
        public static void LogError(object message) => Write(LogType.Error, message?.ToString());
        public static void LogException(Exception exception) => Write(LogType.Exception, $"{exception.GetType().Name}: {exception.Message}", exception.StackTrace);

        private static void Write(LogType type, string message, string stackTrace = "")
        {
            Console.WriteLine(type == LogType.Log ? message : $"{type}: {message}");
            if (!string.IsNullOrEmpty(stackTrace) && Environment.GetEnvironmentVariable("UNITY_STACK_TRACES") == "1") Console.WriteLine(stackTrace);
            Application.Log(message, stackTrace, type);
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        /// <summary>
        /// This stub always reports Android; Unity reports the platform the player is actually
        /// running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        internal static void Log(string message, string stackTrace, LogType type) => logMessageReceived?.Invoke(message, stackTrace, type);

        /// <summary>
        /// Here Quit only logs and raises quitting, and the process keeps running; in a Unity
        /// player, Quit shuts the application down.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("[application] quit");
            quitting?.Invoke();
        }

        public static void OpenURL(string url) => Debug.Log($"[application] open {url}");
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "device-" + Environment.MachineName.ToLowerInvariant();
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public static class Social
    {
        public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();

        /// <summary>
        /// The score and board are ignored here and nothing is sent; the callback gets true or
        /// false from the local user's authenticated flag. Unity's ReportScore instead passes the
        /// score to the active social platform.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback) => callback(localUser.authenticated);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    internal class LocalUser : ILocalUser
    {
        public bool authenticated => false;

        public void Authenticate(Action<bool> callback) => callback(false);
    }
}
