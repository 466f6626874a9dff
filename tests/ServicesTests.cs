/*
 * Checks the local reminder notifications scheduled around pause and resume, and the sign-in flow
 * for cloud saves, achievements and the money leaderboard. It reads the state recorded on the
 * EasyMobile Notifications and GameServices classes.
 */
using EasyMobile;
using UnityEngine;
using Xunit;

namespace Reactor.Tests
{
    public class ServicesTests
    {
        [Fact]
        public void PauseSchedulesTheRemindersAndResumeCancelsThem()
        {
            Game.New();
            Game.Run("pause");
            // Pausing schedules two reminders titled Reactor, one of them due in 2 days and 23
            // hours, and resuming removes every pending reminder.
            Assert.Equal(2, EasyMobile.Notifications.pending.Count);
            Assert.All(EasyMobile.Notifications.pending, n => Assert.Equal("Reactor", n.title));
            Assert.True(Game.Printed("notification in 2.23:00:00: Reactor / Your power plants are waiting for you"));
            Game.Run("resume");
            Assert.Empty(EasyMobile.Notifications.pending);

            // With dynamiteTimer set above zero, pausing adds a third reminder saying the dynamite
            // is ready.
            RemoveObstaclesWindow.Instance.dynamiteTimer = 100;
            Game.Run("pause");
            Assert.Equal(3, EasyMobile.Notifications.pending.Count);
            Assert.Equal("Remove mountains. The dynamite is ready!", EasyMobile.Notifications.pending[2].body);
        }

        [Fact]
        public void SignInSavesToTheCloudAndReportsScoreAndAchievements()
        {
            Game.New();
            // The achievement report and the leaderboard request both come before Authenticate.
            // The leaderboard request logs nothing, while the achievement is kept and lands after
            // sign-in.
            Game.Run("click SocialPlatforms.ReportAchievement first", "click SocialPlatforms.ShowLeaderBoardUI", "click SocialPlatforms.Authenticate");
            Assert.DoesNotContain(Engine.Log, line => line.StartsWith("leaderboard"));
            Assert.True(GameServices.IsInitialized());
            Assert.True(GameServices.SavedGames.slots.ContainsKey("reactor_save"));
            Game.Run("click SocialPlatforms.ReportAchievement builder", "click SocialPlatforms.ReportAchievement tycoon", "wait 3.1");
            // Reports land about three seconds apart: after 3.1 seconds only first is in, and
            // after 3 more seconds a second one is.
            Assert.Equal(new[] { "first" }, GameServices.achievements.Keys);
            Game.Run("wait 3");
            Assert.Equal(2, GameServices.achievements.Count);

            StatsManager.Instance.money = 777;
            // After 54 more seconds, the current money of 777 has been reported as the
            // leaderboard_money score.
            Game.Run("wait 54");
            Assert.Equal(777, GameServices.scores["leaderboard_money"]);
            Game.Run("click SocialPlatforms.ShowAchivementsUI", "click SocialPlatforms.ShowLeaderBoardUI");
            Assert.True(Game.Printed("achievements first 100, builder 100, tycoon 100"));
            Assert.True(Game.Printed("leaderboard leaderboard_money 777"));
        }
    }
}
