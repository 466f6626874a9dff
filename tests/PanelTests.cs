/*
 * Opens and closes the game's panels through their buttons, then checks the animator triggers they
 * log, the flags on the GUI singleton and the texts they fill. It also covers the research unlock
 * and the production upgrade, including what each refuses when points or money run short and what
 * a restart keeps.
 */
using UnityEngine;
using Xunit;
using GUI = Reactor.GUI;

namespace Reactor.Tests
{
    public class PanelTests
    {
        [Fact]
        public void EachPanelButtonShowsItsPanelAndHidesItAgain()
        {
            Game.New();
            // A new game starts with the help panel shown, so this click closes it and each pass
            // of the loop begins with no panel open.
            Game.Run("click GUI.HelpPanel");
            foreach (string panel in new[] { "upgrade", "research", "help", "more", "stats" })
            {
                // The handler name is the panel word with its first letter capitalised, followed
                // by Panel, so research gives ResearchPanel.
                string method = char.ToUpper(panel[0]) + panel.Substring(1) + "Panel";
                // Clearing the log limits the Printed checks to this pass, because earlier passes
                // already logged the hudCanvas triggers.
                Engine.Log.Clear();
                Game.Run("click GUI." + method);
                Assert.True(Game.Printed("trigger " + panel + "Panel Show"), method);
                Assert.True(Game.Printed("trigger hudCanvas Hide"), method);
                Assert.True(GUI.Instance.SomePanelOpen, method);
                Game.Run("click GUI." + method);
                Assert.True(Game.Printed("trigger " + panel + "Panel Hide"), method);
                Assert.True(Game.Printed("trigger hudCanvas Show"), method);
                Assert.False(GUI.Instance.SomePanelOpen, method);
            }
        }

        [Fact]
        public void ThePanelsShowThePrestigeBonusTheBuildingCountsAndTheirOwnState()
        {
            PlayerPrefs.DeleteAll();
            // The stored prestidge value is set before Start, and a value of 2 makes the bonus
            // text read X64.
            PlayerPrefs.SetInt("prestidge", 2);
            Game.Start();
            Game.Build(0, (1, 1), (2, 1));
            Game.Build(6, (3, 1));
            // The more panel is opened and closed before the stats panel, which lists counts per
            // tile type: two from type 0 and one from type 6.
            Game.Run("click GUI.MorePanel", "click GUI.MorePanel", "click GUI.StatsPanel");
            Assert.Equal("PRESTIGE BONUS X64", GUI.Instance.moreButtonPrestidgeText.text);
            Assert.Equal("WindPlant_Tile: 2, ResearchCenter_Small_Tile: 1", GUI.Instance.GetComponent<StatsPanel>().buildingsAmountText.text);

            Game.Run("click GUI.RateUsPanelShow", "click GUI.PrestigePanelShow", "click GUI.ShowIAPPropositionPanel");
            Assert.True(GUI.Instance.ratePanelOpen && GUI.Instance.prestidgePanelOpen && GUI.Instance.iapPropositionPanelOpen);
            Game.Run("click GUI.RateUsPanelHide", "click GUI.PrestigePanelHide", "click GUI.HideIAPPropositionPanel");
            Assert.True(Game.Printed("trigger rateUsPanel Hide") && Game.Printed("trigger prestigePanel Hide") && Game.Printed("trigger iapPropositionPanel Hide"));

            Game.Run("click GUI.ContactButton");
            Assert.True(GUI.Instance.contactPanel.activeSelf);
            // The contact panel is deactivated only after a delay, so the check waits 1.1 seconds.
            Game.Run("click GUI.ContactCloseButton", "wait 1.1");
            Assert.False(GUI.Instance.contactPanel.activeSelf);

            Game.Run("click GUI.ShowAndHideButtons");
            Assert.False(GUI.Instance.buttons.activeSelf);
            // Hiding the buttons swaps the toggle's image to hideSprite itself, which Assert.Same
            // checks by reference.
            Assert.Same(GUI.Instance.hideSprite, GUI.Instance.showButtonsButton.GetComponentInChildren<UnityEngine.UI.Image>().sprite);
            Game.Run("click GUI.ShowAndHideButtons");
            Assert.True(GUI.Instance.buttons.activeSelf);

            Game.Run("click GUI.DestroyWarningPanel");
            Assert.True(Game.Printed("trigger destroyWarningPanel Hide"));
            Game.Restart();
            // Dismissing the destroy warning is saved, so the flag is still false after a restart.
            Assert.False(StatsManager.Instance.destroyWarning);
        }

        [Fact]
        public void ResearchUnlocksATechWhenThePointsAreEnoughAndKeepsIt()
        {
            Game.New();
            // Tech 2 costs 100 of the 120 points, which leaves 20.
            StatsManager.Instance.researchPoints = 120;
            Game.Run("click GUI.ResearchPanel", "click ResearchGUI.UnlockTech 2");
            Assert.Equal(1, ResearchGUI.Instance.unlockedTech[2]);
            Assert.Equal(20, StatsManager.Instance.researchPoints);
            Assert.Equal("+1k 0.99 USD", ResearchGUI.Instance.iapText.text);

            // Unlocking tech 2 again costs nothing. Tech 3 is refused with 20 points, which shows
            // the message and leaves its slot at 0.
            Game.Run("click ResearchGUI.UnlockTech 2", "click ResearchGUI.UnlockTech 3");
            Assert.Equal(20, StatsManager.Instance.researchPoints);
            Assert.Equal(0, ResearchGUI.Instance.unlockedTech[3]);
            Assert.Equal("NOT ENOUGH RESEARCH POINTS", GUI.Instance.messageText.text);
            Game.Restart();
            // The five unlock slots come back from the save with only index 2 set.
            Assert.Equal(new[] { 0, 0, 1, 0, 0 }, ResearchGUI.Instance.unlockedTech);
        }

        [Fact]
        public void AnUpgradeLevelRaisesThePriceAndTheProductionOrIsRefused()
        {
            Game.New();
            Game.Build(0, (1, 1));
            // With 150, the first level at 100 is affordable and leaves 50, which is short of the
            // next price of 200.
            StatsManager.Instance.money = 150;
            Game.Run("click GUI.UpgradePanel");
            Assert.Equal("PRODUCTION LEVEL 0, NEXT 100.00", UpgradeGUI.Instance.upgradeText.text);
            Game.Run("click UpgradeGUI.Upgrade");
            Assert.Equal("PRODUCTION LEVEL 1, NEXT 200.00", UpgradeGUI.Instance.upgradeText.text);
            Assert.Equal(50, StatsManager.Instance.money);

            Game.Run("click UpgradeGUI.Upgrade");
            Assert.Equal(1, UpgradeGUI.Instance.level);
            Assert.Equal("NOT ENOUGH MONEY", GUI.Instance.messageText.text);
            Game.Run("wait 3");
            // Two level-0 turbines give +2.00/s in the state tests, so one turbine at level 1
            // giving +1.10/s is a ten per cent raise.
            Assert.Equal("+1.10/s", GUI.Instance.moneyGainTxt.text);
            Game.Restart();
            Assert.Equal(1, UpgradeGUI.Instance.level);
        }
    }
}
