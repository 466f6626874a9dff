/*
 * Checks production, the power cap, offline earnings and the save. Game.Build places buildings of
 * a numbered type on tiles, and Game.Restart reloads from the save. Game.RestartAfter reloads as
 * if the given time had passed, optionally editing the saved data first. The last test writes the
 * legacy position and lifetime arrays with the PrefsSerializer, then checks that they load and
 * that the newer save overrides them.
 */
using System;
using PrefsSerializer;
using UnityEngine;
using Xunit;
using GUI = Reactor.GUI;

namespace Reactor.Tests
{
    public class StateTests
    {
        [Fact]
        public void ProductionFeedsTheGainsPerSecond()
        {
            Game.New();
            // Two type-0 turbines give 1 per second each, so three seconds add 6 to money and both
            // gain texts read +2.00/s.
            Game.Build(0, (1, 1), (2, 1));
            double money = StatsManager.Instance.money;
            Game.Run("wait 3");
            Assert.Equal("+2.00/s", GUI.Instance.moneyGainTxt.text);
            Assert.Equal("+2.00/s", GUI.Instance.powerGainTxt.text);
            Assert.Equal(money + 6, StatsManager.Instance.money);
            Assert.Equal((money + 6).ToString("F2"), GUI.Instance.moneyText.text);
        }

        [Fact]
        public void PowerStaysWithinTheCapacityThatBatteriesRaise()
        {
            Game.New();
            // Type 15 produces enough to reach the 1000 cap within three seconds. Adding a type 8
            // building doubles the cap to 2.00k, which also fills.
            Game.Build(15, (1, 1));
            Game.Run("wait 3");
            Assert.Equal(1000, StatsManager.Instance.power);
            Game.Build(8, (2, 1));
            Game.Run("wait 3");
            Assert.Equal("2.00k/2.00k", GUI.Instance.powerText.text);
        }

        [Fact]
        public void OfflineEarningsAreShownAddedAndDoubledByAVideo()
        {
            Game.New();
            Game.Build(0, (1, 1));
            Game.Build(6, (2, 1));
            Game.Run("wait 2");
            double money = StatsManager.Instance.money;
            // One turbine earns 1 per second, so an hour away gives 3600, shown as 3.60k, and the
            // research text also reads 3.60k.
            Game.RestartAfter(TimeSpan.FromHours(1));

            Assert.True(Game.Printed("trigger chronoPanel Open"));
            Assert.Equal("YOU WERE OFFLINE 0d 1h 0m 0s", GUI.Instance.chronoTimeText.text);
            Assert.Equal("3.60k", GUI.Instance.chronoMoneyText.text);
            Assert.Equal("3.60k", GUI.Instance.chronoResText.text);
            Assert.InRange(StatsManager.Instance.money - money, 3600, 3601);

            // Doubling by video adds the 3600 again, so the panel reads 7.20k and the x2 mark
            // shows.
            Game.Run("click GUI.DoubleOfflineIncome", "frames 2");
            Assert.Equal("7.20k", GUI.Instance.chronoMoneyText.text);
            Assert.True(GUI.Instance.x2.activeSelf);
            Assert.InRange(StatsManager.Instance.money - money, 7200, 7201);

            Game.Run("click StatsManager.CloseChronoPanel");
            Assert.True(Game.Printed("trigger chronoPanel Close"));
            Assert.False(StatsManager.Instance.chronoPanelOpen);

            money = StatsManager.Instance.money;
            double research = StatsManager.Instance.researchPoints;
            // A clock that went back an hour shows no offline panel and adds neither money nor
            // research.
            Game.RestartAfter(TimeSpan.FromHours(-1));
            Assert.False(Game.Printed("trigger chronoPanel Open"));
            Assert.Equal(money, StatsManager.Instance.money);
            Assert.Equal(research, StatsManager.Instance.researchPoints);
        }

        [Fact]
        public void ANegativeResearchGainShowsTheErrorAndAddsNoResearch()
        {
            Game.New();
            StatsManager.Instance.researchPoints = 50;
            // The lambda edits the saved data before the reload, here setting the research gain to
            // -5.
            Game.RestartAfter(TimeSpan.FromHours(1), data => data.researchGain = -5);
            Assert.Equal("FCK! ERROR...", GUI.Instance.chronoResText.text);
            Assert.Equal(50, StatsManager.Instance.researchPoints);
        }

        [Fact]
        public void BuildingsMoneyAndTheRestComeBackAfterARestart()
        {
            Game.New();
            Game.Build(0, (1, 1));
            Game.Build(10, (3, 2));
            // Lifetime, money and the mute flag are set directly, so only the save can bring them
            // back after the restart.
            BuildingSystem.Instance.buildingsPos[new Vector2(1, 1)].lifetime = 400;
            StatsManager.Instance.money = 1234;
            StatsManager.Instance.soundMuted = true;
            Game.Restart();

            Building turbine = BuildingSystem.Instance.buildingsPos[new Vector2(1, 1)];
            Assert.IsType<WindTurbine>(turbine);
            Assert.Equal(400, turbine.lifetime);
            // Tile (1,1) comes back at world position (16,16), the centre of that tile.
            Assert.Equal(new Vector3(16, 16, 0), turbine.transform.position);
            Assert.IsType<CoalBurner>(BuildingSystem.Instance.buildingsPos[new Vector2(3, 2)]);
            Assert.Equal(2, GameData.data.buildingsScripts.Count);
            // The range up to 1235 allows for the turbine's production across the restart.
            Assert.InRange(StatsManager.Instance.money, 1234, 1235);
            Assert.True(StatsManager.Instance.soundMuted);
        }

        [Fact]
        public void AnOldSaveInTheLegacyArraysLoadsAndTheNewSaveWinsOverIt()
        {
            PlayerPrefs.DeleteAll();
            // Filled(-1) gives an array in which -1 marks an empty cell. The array index minus 60
            // is the tile coordinate, so [62,63] is tile (2,3) and [57,60] is tile (-3,0). The
            // stored value is the building type: 0 for the turbine and 16 for the reactor.
            int[,] positions = GameData.Filled(-1);
            var lifetimes = new double[120, 120];
            positions[62, 63] = 0;
            lifetimes[62, 63] = 250;
            positions[57, 60] = 16;
            Serializer.SavetoPlayerPrefs("buildingPos", positions);
            Serializer.SavetoPlayerPrefs("buildingLifeTime", lifetimes);
            Game.Start();

            var turbine = (WindTurbine)BuildingSystem.Instance.buildingsPos[new Vector2(2, 3)];
            Assert.Equal(250, turbine.lifetime);
            Assert.Equal(new Vector3(48, 80, 0), turbine.transform.position);
            // The turbine sits at (48,80), the centre of tile (2,3), and a stored lifetime of 250
            // shows as a life bar scale of 0.25.
            Assert.Equal(0.25f, turbine.lifeBar.transform.localScale.x);
            Assert.IsType<NuclearReactor>(BuildingSystem.Instance.buildingsPos[new Vector2(-3, 0)]);
            Assert.Equal(2, GameData.data.buildingsScripts.Count);

            // After the reset and a new turbine on (1,1), the restart loads only the new save: one
            // building, with (2,3) empty even though the legacy arrays are still stored.
            Game.Run("click BuildingSystem.BonusResetBuildings", "frames 1");
            Game.Build(0, (1, 1));
            Game.Restart();
            Assert.Single(GameData.data.buildingsScripts);
            Assert.True(BuildingSystem.Instance.buildingsPos[new Vector2(2, 3)] == null);
        }
    }
}
