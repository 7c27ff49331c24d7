// Stand-in for Unity's Debug log and Application (data folder, network reachability).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object aMessage)
        {
            string line = Convert.ToString(aMessage);
            Console.WriteLine(line);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>Settable so that tests can take the network away; StandIn.Reset puts it back.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>$PERSISTENT_DATA_PATH if set, else a folder under the user's home; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        internal static void ResetState()
        {
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
