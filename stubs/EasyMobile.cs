// Stand-in for the EasyMobile plug-in: local notifications kept in a pending list, and a game
// services (sign-in) stand-in that signs a local player in and keeps scores, achievements and cloud
// save slots. Not EasyMobile's code; no server is reached.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EasyMobile
{
    public class NotificationContent
    {
        public string title;
        public string body;
    }

    public static class Notifications
    {
        /// <summary>The scheduled notifications that have not been cancelled.</summary>
        public static readonly List<NotificationContent> pending = new List<NotificationContent>();

        public static void ScheduleLocalNotification(TimeSpan delay, NotificationContent content)
        {
            pending.Add(content);
            Engine.Print("notification in " + delay + ": " + content.title + " / " + content.body);
        }

        public static void CancelAllPendingLocalNotifications()
        {
            if (pending.Count > 0)
                Engine.Print("notifications cancelled " + pending.Count);
            pending.Clear();
        }

        public static void ClearAllDeliveredNotifications()
        {
        }
    }

    public static class GameServices
    {
        static bool signedIn;
        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public static event Action UserLoginSucceeded;
        public static event Action UserLoginFailed;

        public static bool IsInitialized()
        {
            return signedIn;
        }

        /// <summary>Signs the local player in on the next frame.</summary>
        public static void Init()
        {
            if (signedIn)
                return;
            Engine.Later(() =>
            {
                signedIn = true;
                Engine.Print("signed in");
                UserLoginSucceeded?.Invoke();
            });
        }

        public static void ReportScore(long score, string leaderboardName, Action<bool> callback)
        {
            scores[leaderboardName] = score;
            callback?.Invoke(true);
        }

        public static void ReportAchievementProgress(string achievementName, double progress, Action<bool> callback)
        {
            achievements[achievementName] = progress;
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            Engine.Print("leaderboard " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
        }

        public static void ShowAchievementsUI()
        {
            Engine.Print("achievements " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value)));
        }

        internal static void Reset()
        {
            signedIn = false;
            scores.Clear();
            achievements.Clear();
            UserLoginSucceeded = null;
            UserLoginFailed = null;
            SavedGames.slots.Clear();
            Notifications.pending.Clear();
        }

        public static class SavedGames
        {
            /// <summary>The signed-in player's cloud slots.</summary>
            public static readonly Dictionary<string, byte[]> slots = new Dictionary<string, byte[]>();

            /// <summary>Writes a slot; the callback gets an error, or null when it was written.</summary>
            public static void WriteSavedGameData(string name, byte[] data, Action<string> callback)
            {
                if (!signedIn)
                {
                    callback?.Invoke("not signed in");
                    return;
                }
                slots[name] = data;
                Engine.Print("cloud save " + name + " " + data.Length + " bytes");
                callback?.Invoke(null);
            }
        }
    }
}
