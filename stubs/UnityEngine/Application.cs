// Stand-in for the Unity engine: UnityEngine.Application of a game built for Android, with its paths
// under the folders EngineHost sets; Quit ends the host's frame loop.
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string identifier { get; set; } = "com.game.client";
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath { get { return Path.Combine(EngineHost.DataFolder, "data").Replace('\\', '/'); } }
        public static string persistentDataPath { get { return Path.Combine(EngineHost.DataFolder, "persistent").Replace('\\', '/'); } }
        public static string temporaryCachePath { get { return Path.Combine(EngineHost.DataFolder, "cache").Replace('\\', '/'); } }
        public static string streamingAssetsPath { get { return EngineHost.StreamingAssetsFolder.Replace('\\', '/'); } }

        /// <summary>
        /// This never gives ReachableViaCarrierDataNetwork, which Unity reports on a mobile data
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// Only Chinese, English, Japanese and Korean are recognised, and other cultures give
        /// Unknown. Unity names many more languages.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string n = CultureInfo.CurrentUICulture.Name;
                if (n.StartsWith("zh"))
                {
                    return n.EndsWith("TW") || n.EndsWith("HK") || n.Contains("Hant") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                if (n.StartsWith("en"))
                {
                    return SystemLanguage.English;
                }
                if (n.StartsWith("ja"))
                {
                    return SystemLanguage.Japanese;
                }
                return n.StartsWith("ko") ? SystemLanguage.Korean : SystemLanguage.Unknown;
            }
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }

        /// <summary>
        /// This does nothing, while Unity opens the URL in the device's browser or handler.
        /// </summary>
        public static void OpenURL(string url)
        {
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }
    }
}
