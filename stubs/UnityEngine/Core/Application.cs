// Stand-in for the Unity engine: Application, Screen, SystemInfo, WWW and their enums. The device
// is a fixed Android phone; data lives under $PLAYER_DATA (default ./PlayerData).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11
    }

    public enum SystemLanguage
    {
        English = 10
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public static string productName { get { return "Farm"; } }
        public static string identifier { get { return "com.example.farm"; } }
        public static string version { get { return "1.0"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }

        /// <summary>Set by the start program ("net on|off"); reset to the local network.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get { return Folder(null); }
        }

        public static string temporaryCachePath
        {
            get { return Folder("Cache"); }
        }

        public static void OpenURL(string url)
        {
            // Only logs the address in this stub, while Unity hands it to the device, which opens
            // it in a browser or other app.
            Debug.Log("OpenURL: " + url);
        }

        private static string Folder(string sub)
        {
            string root = Environment.GetEnvironmentVariable("PLAYER_DATA");
            string path = Path.GetFullPath(string.IsNullOrEmpty(root) ? "PlayerData" : root);
            if (sub != null)
            {
                path = Path.Combine(path, sub);
            }
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Standin Device"; } }
        public static string deviceUniqueIdentifier { get { return "standin-device"; } }
        public static string operatingSystem { get { return "Android OS 14 / Standin"; } }
    }

    public class WWW
    {
        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }
    }
}
