// Stand-in for UnityEngine.Social, the sign-in service (achievements, leaderboards): nobody is signed in, so every report fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> aCallback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated
            {
                get { return false; }
            }

            public void Authenticate(Action<bool> aCallback)
            {
                aCallback(false);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string aAchievementId, double aProgress, Action<bool> aCallback)
        {
            aCallback(false);
        }

        public static void ReportScore(long aScore, string aBoard, Action<bool> aCallback)
        {
            aCallback(false);
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Social.ShowAchievementsUI: nobody is signed in");
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Social.ShowLeaderboardUI: nobody is signed in");
        }
    }
}
