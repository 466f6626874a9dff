/*
 * Checks the mountain tiles and the repeating upgrade button. A mountain tapped outside any mode
 * opens the obstacle window. Each dynamite use, spaced by a cooldown, shrinks the mountain's life
 * bar by a quarter until the tile turns to grass, and both the damage and the grass survive a
 * restart. Hold presses the upgrade button, runs frames while watching the upgrade level, and
 * turns the times at which the level changes into gaps, which the last test compares against a
 * shrinking schedule.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Reactor.Tests
{
    public class MountainTests
    {
        static float Bar(GameObject mountain)
        {
            return mountain.GetComponent<MountainsTile>().lifeBar.transform.localScale.x;
        }

        [Fact]
        public void DynamiteWearsAMountainToGrassThatTakesABuildingAlsoAfterARestart()
        {
            Game.New();
            // (176, 16) is the centre of tile (6,1), which holds a mountain at the start of a new
            // game.
            GameObject mountain = Physics2D.OverlapPoint(new Vector2(176, 16)).gameObject;
            Game.Run("tap " + Game.Tile(6, 1));
            Assert.True(RemoveObstaclesWindow.Instance.mountainsWindow.activeSelf);
            Game.Run("click RemoveObstaclesWindow.UseDynamite");
            Assert.Equal(0.75f, Bar(mountain));
            Game.Run("click RemoveObstaclesWindow.UseDynamite");
            // A second use straight away changes nothing. Only after a 120-second wait does the
            // next use take another quarter.
            Assert.Equal(0.75f, Bar(mountain));
            Game.Run("wait 120", "click RemoveObstaclesWindow.UseDynamite");
            Assert.Equal(0.5f, Bar(mountain));
            // Two more uses, each after a wait, empty the bar and destroy the mountain. A grass
            // tile then spawns at the same spot, and (6,1) joins the buildable map.
            Game.Run("wait 120", "click RemoveObstaclesWindow.UseDynamite", "wait 120", "click RemoveObstaclesWindow.UseDynamite");
            Assert.True(mountain == null);
            Assert.True(Game.Printed("spawn Grass_Tile(Clone) (176, 16)"));
            Assert.Contains(new Vector2(6, 1), Grid.Instance.map);
            Game.Build(0, (6, 1));
            Assert.NotNull(BuildingSystem.Instance.buildingsPos[new Vector2(6, 1)]);

            // One dynamite use is made on the mountain at (6,2), centred at (176,48), before the
            // restart, and its bar is still 0.75 after it.
            Game.Run("wait 120", "tap " + Game.Tile(6, 2), "click RemoveObstaclesWindow.UseDynamite");
            Game.Restart();
            Assert.True(Game.Printed("spawn Grass_Tile(Clone) (176, 16)"));
            Assert.Contains(new Vector2(6, 1), Grid.Instance.map);
            Assert.Equal(0.75f, Bar(Physics2D.OverlapPoint(new Vector2(176, 48)).gameObject));
        }

        [Fact]
        public void ADragOrAModeDoesNotOpenTheWindow()
        {
            Game.New();
            Game.Run("touch began " + Game.Tile(6, 1), "touch moved " + Game.Tile(2, 1), "touch ended " + Game.Tile(6, 1));
            Assert.False(RemoveObstaclesWindow.Instance.mountainsWindow.activeSelf);
            Game.Run("click GUI.DeleteMode", "tap " + Game.Tile(6, 1));
            Assert.False(RemoveObstaclesWindow.Instance.mountainsWindow.activeSelf);
        }

        /// <summary>Holds the upgrade button and returns the gaps, in seconds, between its clicks.</summary>
        static List<float> Hold(float seconds)
        {
            var button = GameObject.Find("upgradeBuyButton").GetComponent<UISelectableExtension>();
            var clicks = new List<float> { Time.time };
            int level = UpgradeGUI.Instance.level;
            button.Press();
            // The loop runs 30 frames per requested second, so 45 frames for 1.5 seconds. It
            // records Time.time whenever the level differs from the previous frame.
            for (int i = 0; i < seconds * 30; i++)
            {
                Engine.Frame();
                if (UpgradeGUI.Instance.level != level)
                    clicks.Add(Time.time);
                level = UpgradeGUI.Instance.level;
            }
            button.Release();
            // Zipping the list with itself shifted by one gives the differences between
            // neighbouring times, and the first difference is measured from the press.
            return clicks.Zip(clicks.Skip(1), (a, b) => b - a).ToList();
        }

        [Fact]
        public void HoldingTheButtonRepeatsItsClickFasterAndFasterUntilReleased()
        {
            Game.New();
            // Money is set so high that no upgrade during the hold is refused, so every repeat
            // shows up as a level change.
            StatsManager.Instance.money = 1e30;
            List<float> gaps = Hold(1.5f);
            float[] expected = { 0.3f, 0.225f, 0.15f, 0.075f, 0.075f, 0.075f };
            for (int i = 0; i < expected.Length; i++)
                Assert.InRange(gaps[i], expected[i], expected[i] + 0.034f);
            Assert.All(gaps, gap => Assert.True(gap >= 0.075f));
            // A fresh hold starts again at a 0.3 gap, so releasing the button resets the speed-up.
            Assert.InRange(Hold(0.5f)[0], 0.3f, 0.334f);
        }
    }
}
