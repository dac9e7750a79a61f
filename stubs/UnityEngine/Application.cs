// Stand-in for Unity's engine: Application (the device is an Android phone on a local network) and
// level loading through the scene builder at the end of the frame.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string pendingLevel;
        static AsyncOperation pendingOperation;
        static string loadedLevel = "";
        static string dataFolder;
        internal static bool quitRequested;

        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate = -1;

        /// <summary>The phone's documents folder; the start sets it.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataFolder == null)
                {
                    dataFolder = Path.Combine(Path.GetTempPath(), "game-data");
                }
                Directory.CreateDirectory(dataFolder);
                return dataFolder;
            }
            set { dataFolder = value; }
        }

        public static bool isPlaying
        {
            // Always true here; in Unity it is false in the editor outside play mode.
            get { return true; }
        }

        public static string loadedLevelName
        {
            get { return loadedLevel; }
        }

        public static bool HasQuit
        {
            get { return quitRequested; }
        }

        public static void LoadLevel(string name)
        {
            pendingLevel = name;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            pendingLevel = name;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        /// <summary>At the end of the frame: objects not kept are destroyed and the builder builds the level.</summary>
        internal static void LoadPendingLevel()
        {
            if (pendingLevel == null)
            {
                return;
            }
            string level = pendingLevel;
            AsyncOperation op = pendingOperation;
            pendingLevel = null;
            pendingOperation = null;
            foreach (GameObject g in GameObject.LiveObjects())
            {
                if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad)
                {
                    g.DestroyTree();
                }
            }
            loadedLevel = level;
            Debug.Log("LoadLevel " + level);
            SceneBuilder.Build(level);
            if (op != null)
            {
                op.done = true;
            }
        }

        public static void OpenURL(string url)
        {
            // Only logs the address; Unity opens it in the device's browser.
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            // Only records the request, read back through HasQuit; in a Unity player the
            // application quits.
            quitRequested = true;
        }

        internal static void ResetState()
        {
            pendingLevel = null;
            pendingOperation = null;
            loadedLevel = "";
            quitRequested = false;
        }
    }
}
