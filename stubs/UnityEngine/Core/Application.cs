// Stand-in for the Unity engine: Application (data path from GAME_DATA_DIR, URLs and quitting only logged).
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Application
    {
        static string dataDir;

        public static string persistentDataPath
        {
            get
            {
                if (dataDir == null)
                {
                    string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    // With no GAME_DATA_DIR this is save in the working directory.
                    dataDir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir);
                    Directory.CreateDirectory(dataDir);
                }
                return dataDir;
            }
        }

        /// <summary>
        /// isEditor, platform, version, identifier and productName are fixed here; Unity reports
        /// the running build's.
        /// </summary>
        public static bool isEditor => false;

        public static RuntimePlatform platform => RuntimePlatform.Android;

        // The device's network; the host's `network off` takes it away.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; } = "1.0";
        public static string identifier { get; } = "com.standin.game";
        public static string productName { get; } = "Game";
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        [Obsolete]
        public static AsyncOperation LoadLevelAsync(int index) => SceneManagement.SceneManager.LoadSceneAsync(index);

        [Obsolete]
        public static void DontDestroyOnLoad(Object target) => Object.DontDestroyOnLoad(target);
    }
}
