/*
 * Stand-in for the rest of the Unity engine that the scripts call: Application, PlayerPrefs (in
 * memory), Input (set by the host), Time, Debug (to the host), Handheld, WWW.EscapeURL, GUI,
 * Gizmos, SystemLanguage, the attributes, SceneManager and the Social sign-in service.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public enum SystemLanguage { English, Japanese }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            // Only Japanese and English come out: any culture other than Japanese maps to English,
            // where Unity reports the device's language from its full list.
            get { return CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English; }
        }

        public static int targetFrameRate { get; set; }

        /// <summary>Set by the host or a test.</summary>
        public static string persistentDataPath { get; set; } = string.Empty;

        /// <summary>
        /// Prints the address to the host instead of opening it.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("url: " + url); }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static string GetString(string key) { return values.TryGetValue(key, out string v) ? v : string.Empty; }
        internal static void Clear() { values.Clear(); }
    }

    public static class Input
    {
        private static bool held, down, up;
        private static bool pressRequest, releaseRequest;

        public static Vector3 mousePosition { get; set; }

        /// <summary>The host presses or releases the left button; it takes effect on the next frame.</summary>
        public static void Press() { pressRequest = true; }
        public static void Release() { releaseRequest = true; }

        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        internal static void BeginFrame()
        {
            if (pressRequest && !held) { held = true; down = true; }
            else if (releaseRequest && held) { held = false; up = true; }
            if (down) pressRequest = false; else if (up) releaseRequest = false;
        }

        internal static void EndFrame() { down = false; up = false; }
        internal static void Clear() { held = down = up = pressRequest = releaseRequest = false; mousePosition = Vector3.zero; }
    }

    public static class Time
    {
        public static float time { get { return Engine.Time; } }
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log: " + message); }
        public static void LogError(object message) { Engine.Print("error: " + message); }
        public static void LogException(Exception e) { Engine.Print("error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()); }
    }

    public static class Handheld
    {
        public static void Vibrate() { Engine.Print("vibrate"); }
    }

    public class WWW
    {
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing and returns the text unchanged, so no typing ever reaches the caller.
        /// </summary>
        public static string TextArea(Rect position, string text) { return text; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Draws nothing.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute { public ContextMenu(string name) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The load happens at the end of the frame, as in the engine.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    /// <summary>Sign-in service stand-in: the local user signs in at once; achievements are recorded.</summary>
    public static class Social
    {
        private class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get; private set; }
            /// <summary>
            /// Sign-in succeeds at once and always reports true; there is no platform call and no
            /// failure path.
            /// </summary>
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }

        private static LocalUser user = new LocalUser();
        internal static readonly List<string> reported = new List<string>();

        public static SocialPlatforms.ILocalUser localUser { get { return user; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok && !reported.Contains(achievementID))
            {
                reported.Add(achievementID);
                Engine.Print("achievement: " + achievementID);
            }
            callback?.Invoke(ok);
        }

        public static void ShowAchievementsUI()
        {
            Engine.Print("achievements shown: " + string.Join(", ", reported));
        }

        internal static void Clear() { user = new LocalUser(); reported.Clear(); }
    }
}
