/*
 * Checks what a new and a returning player see on start, the number formatting with thousand
 * suffixes, the pulse of the tutorial hand, and the cheat buttons together with the bonus reset.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using GUI = Reactor.GUI;

namespace Reactor.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewPlayerSeesTheHudAndTheHelpPanelAndAReturningOneTheOfflinePanel()
        {
            Game.New();
            // A new game starts with 100 money, no research and 0 power out of a 1.00k capacity.
            // It shows the help panel and no offline panel, and a restart swaps the two.
            Assert.Equal("0.00/1.00k", GUI.Instance.powerText.text);
            Assert.Equal("100.00", GUI.Instance.moneyText.text);
            Assert.Equal("0.00", GUI.Instance.researchText.text);
            Assert.True(Game.Printed("trigger helpPanel Show"));
            Assert.False(Game.Printed("trigger chronoPanel Open"));

            Game.Restart();
            Assert.True(Game.Printed("trigger chronoPanel Open"));
            Assert.False(Game.Printed("trigger helpPanel Show"));
        }

        [Fact]
        public void EachRangeOfThousandsHasItsOwnSuffixInOrder()
        {
            Game.New();
            Assert.Equal("1.23k", GUI.Instance.IntegerSystem(1234, true));
            Assert.Equal("999", GUI.Instance.IntegerSystem(999, false));
            // Each value 10^(3i), for i from 1 to 29, formats as 1.00 followed by its suffix, so
            // Substring(4) keeps just the suffix.
            string[] suffixes = Enumerable.Range(1, 29).Select(i => GUI.Instance.IntegerSystem(System.Math.Pow(10, 3 * i), true).Substring(4)).ToArray();
            Assert.Equal(suffixes.Length, suffixes.Distinct().Count());
            // Indices 21 to 26 hold AR, AS, AT, AU, AV and AX, with AW skipped.
            Assert.Equal(new[] { "AR", "AS", "AT", "AU", "AV", "AX" }, suffixes.Skip(21).Take(6));
            // Sorting by length and then by ordinal order, and skipping four, must give the list
            // from index 4 on. So the first four suffixes, starting with k, are the shortest, and
            // the rest already run in that order.
            Assert.Equal(suffixes.OrderBy(s => s.Length).ThenBy(s => s, System.StringComparer.Ordinal).Skip(4), suffixes.Skip(4));
        }

        [Fact]
        public void TheHandPulsesBetweenOneAndOneAndAFifthWhileShown()
        {
            Game.New();
            Game.Run("click GUI.BuildMode");
            Transform hand = GUI.Instance.tutorialCanvas.GetComponentInChildren<HandBlink>().transform;
            float min = 2, max = 0;
            // Sixty frames sample the hand's scale, and it must reach both ends of the range from
            // 1 to 1.2.
            for (int i = 0; i < 60; i++)
            {
                Engine.Frame();
                min = System.Math.Min(min, hand.localScale.x);
                max = System.Math.Max(max, hand.localScale.x);
            }
            Assert.InRange(min, 1f, 1.01f);
            Assert.InRange(max, 1.19f, 1.2f);

            // Leaving build mode and running seven frames returns the hand to scale one.
            Game.Run("click GUI.BuildMode", "frames 7");
            Assert.Equal(Vector3.one, hand.localScale);
        }

        [Fact]
        public void CheatsAddAndResetMoneyAndResearchAndTheBonusResetClearsTheBuildings()
        {
            Game.New();
            // AddMoney also adds research: after one second, money reads 10.00AH and research
            // reads 5.50AC.
            Game.Run("click GUI.AddMoney", "wait 1");
            Assert.Equal("10.00AH", GUI.Instance.moneyText.text);
            Assert.Equal("5.50AC", GUI.Instance.researchText.text);
            Game.Run("click GUI.ResetMoneyAndRes");
            Assert.Equal("0.00", GUI.Instance.moneyText.text);
            Assert.Equal("0.00", GUI.Instance.researchText.text);
            Game.Run("click GUI.AddRes", "wait 1");
            Assert.Equal("5.50AC", GUI.Instance.researchText.text);

            Game.Build(0, (1, 1), (2, 1));
            Game.Run("click BuildingSystem.BonusResetBuildings");
            Assert.True(Game.Printed("destroy WindPlant_Tile(Clone)"));
            Assert.True(BuildingSystem.Instance.buildingsPos[new Vector2(1, 1)] == null);
            // With the buildings gone nothing produces, so the money is unchanged two seconds
            // later.
            double money = StatsManager.Instance.money;
            Game.Run("wait 2");
            Assert.Equal(money, StatsManager.Instance.money);

            // The reset is saved, so after a restart no buildings are listed and (1,1) is empty.
            Game.Restart();
            Assert.Empty(GameData.data.buildingsScripts);
            Assert.True(BuildingSystem.Instance.buildingsPos[new Vector2(1, 1)] == null);
        }
    }
}
