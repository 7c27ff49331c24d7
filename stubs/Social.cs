// Stand-in for UnityEngine.Social, the sign-in service (achievements, leaderboards): nobody is signed in, so every report fails.
using System;

namespace UnityEngine.SocialPlatforms
{
    // Only so that the namespace the game's scripts import exists.
    public interface ILocalUser
    {
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static void ReportProgress(string aAchievementId, double aProgress, Action<bool> aCallback)
        {
            aCallback(false);
        }

        public static void ReportScore(long aScore, string aBoard, Action<bool> aCallback)
        {
            aCallback(false);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Social.ShowLeaderboardUI: nobody is signed in");
        }
    }
}
