/*
 * Drives a fresh game through host commands and checks the ad features from what they leave
 * behind: banner lines in the engine log, notification and panel state, money and the saved data.
 * Each test starts with Game.New, which clears PlayerPrefs, so no state carries over between
 * tests. Panels and windows toggle the banner. The banner setting fixes the banner bonus. The
 * Tesla offer depends on unlocked tech, the timer and the video result.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using GUI = Reactor.GUI;

namespace Reactor.Tests
{
    public class AdTests
    {
        /// <summary>
        /// Returns the most recent banner line in the log. Enumerable.Last throws if no line starts
        /// with "banner ", so calling it before any banner event fails the test.
        /// </summary>
        static string LastBannerLine()
        {
            return Engine.Log.Last(line => line.StartsWith("banner "));
        }

        [Fact]
        public void TheBannerShowsWhenPanelsCloseAndHidesWhileOneIsOpen()
        {
            Game.New();
            // Eleven seconds pass before "Banner available" is printed; until then no banner line
            // exists to read.
            Game.Run("wait 11");
            Assert.True(Game.Printed("Banner available"));
            // The first HelpPanel click, plus a frame of waiting, leaves the banner shown.
            Game.Run("click GUI.HelpPanel", "wait 1");
            Assert.Equal("banner shown", LastBannerLine());
            Game.Run("click GUI.MorePanel");
            Assert.Equal("banner hidden", LastBannerLine());
            // A second MorePanel click toggles the panel shut, and the banner returns after the
            // wait.
            Game.Run("click GUI.MorePanel", "wait 1");
            Assert.Equal("banner shown", LastBannerLine());
            Assert.Equal(0, StatsManager.Instance.bannerBonus);
        }

        [Fact]
        public void AWindowHidesTheBannerAndBringsItBackOnlyWhenNoPanelIsOpen()
        {
            Game.New();
            Game.Run("wait 11", "click GUI.HelpPanel", "wait 1");
            // Tile(6, 1) is the point 716 976 (524 + 32·6, 944 + 32·1); the tap opens the
            // mountains window that RemoveObstaclesWindow closes.
            Game.Run("tap " + Game.Tile(6, 1), "wait 1");
            Assert.Equal("banner hidden", LastBannerLine());
            Game.Run("click RemoveObstaclesWindow.CloseMountainsWindow", "wait 1");
            Assert.Equal("banner shown", LastBannerLine());

            // The StatsPanel is opened before the window closes, so closing the window alone must
            // not bring the banner back.
            Game.Run("tap " + Game.Tile(6, 1), "click GUI.StatsPanel", "click RemoveObstaclesWindow.CloseMountainsWindow", "wait 1");
            Assert.Equal("banner hidden", LastBannerLine());
        }

        [Fact]
        public void WithoutBannersTheBannerNeverShowsAndTheBonusIsOne()
        {
            Game.New();
            // Set after Game.New, so the new game already runs but no banner event has fired yet.
            GameData.data.bannerShow = false;
            Game.Run("wait 11", "click GUI.HelpPanel", "wait 1");
            Assert.DoesNotContain(Engine.Log, line => line.StartsWith("banner "));
            Assert.Equal(1, StatsManager.Instance.bannerBonus);
            Game.Build(0, (1, 1));
            Game.Run("wait 3");
            // With no banners the bonus is 1, and one building of type 0 yields this income text.
            Assert.Equal("+2.00/s", GUI.Instance.moneyGainTxt.text);
        }

        [Fact]
        public void AnUnfinishedVideoShowsTheErrorAndRewardsNothing()
        {
            Game.New();
            Game.Run("wait 1");
            double money = StatsManager.Instance.money;
            FyberPlugin.Ad.videoResult = "CLOSE_ABORTED";
            // The two frames let the video result reach its handler before the asserts.
            Game.Run("click RewardedAdsController.TeslaPanelYes", "frames 2");
            Assert.True(Game.Printed("video ended CLOSE_ABORTED"));
            Assert.Equal("ERROR, I CAN'T GIVE YOU A REWARD", GUI.Instance.messageText.text);
            Assert.Equal(money, StatsManager.Instance.money);

            Game.Run("click GUI.ShowAdTestingPanel");
            Assert.Contains(Engine.Log, line => line.StartsWith("ad test suite"));
        }

        [Fact]
        public void TheTeslaBonusComesWithTech2AndPaysAVideo()
        {
            Game.New();
            Game.Run("click GUI.HelpPanel");
            // Zeroing the timer makes the offer due; it still stays hidden while tech 2 is locked.
            StatsManager.Instance.teslaTimer = 0;
            Game.Run("wait 12");
            Assert.False(NotifySystem.instance.notificationIcon.activeSelf);

            // Unlocking tech 2 lets the next timer check, within ten seconds, raise the
            // notification.
            ResearchGUI.Instance.unlockedTech[2] = 1;
            Game.Run("wait 10");
            Assert.True(NotifySystem.instance.notificationIcon.activeSelf);
            Assert.Equal("WATCH A VIDEO AND GET 500.00", RewardedAdsController.Instance.teslaPanelText.text);

            Game.Run("click NotifySystem.NotificationClick");
            Assert.False(NotifySystem.instance.notificationIcon.activeSelf);
            Assert.True(Game.Printed("trigger teslaPanel Show"));
            double money = StatsManager.Instance.money;
            Game.Run("click RewardedAdsController.TeslaPanelYes", "frames 2");
            Assert.Equal(money + 500, StatsManager.Instance.money);
            Assert.Equal("+ 500.00", GUI.Instance.messageText.text);
            Assert.False(GUI.Instance.teslaPanelOpen);
        }

        [Fact]
        public void Tech3PaysFiveHundredSecondsOfIncomeAndNoRestartsTheTimerAndSaves()
        {
            Game.New();
            Game.Build(0, (1, 1), (2, 1));
            ResearchGUI.Instance.unlockedTech[2] = 1;
            ResearchGUI.Instance.unlockedTech[3] = 1;
            StatsManager.Instance.teslaTimer = 0;
            Game.Run("wait 12");
            // With tech 3 and two buildings the reward is no longer the flat 500.00 shown in the
            // previous test.
            Assert.Equal("WATCH A VIDEO AND GET 1.00K", RewardedAdsController.Instance.teslaPanelText.text);

            Game.Run("click NotifySystem.NotificationClick", "click RewardedAdsController.TeslaPanelNo");
            Assert.True(Game.Printed("trigger teslaPanel Hide"));
            // Declining restarts the timer somewhere from 199 to 300 seconds and also writes the
            // save.
            Assert.InRange(StatsManager.Instance.teslaTimer, 199, 300);
            Assert.Equal(1, Serializer().unlockedTech[3]);
            Game.Run("wait 195");
            Assert.False(NotifySystem.instance.notificationIcon.activeSelf);
            // 195 + 115 = 310 seconds, past the 300 upper bound, so the offer must be back.
            Game.Run("wait 115");
            Assert.True(NotifySystem.instance.notificationIcon.activeSelf);
        }

        /// <summary>
        /// Reads the saved GameData stored under the "newData" PlayerPrefs key.
        /// </summary>
        static GameData Serializer()
        {
            return PrefsSerializer.Serializer.LoadfromPlayerPrefs<GameData>("newData");
        }
    }
}
