using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Reactor.Tests
{
    /// <summary>Starts the host's scene and drives it with the host's commands.</summary>
    public static class Game
    {
        public static void New()
        {
            PlayerPrefs.DeleteAll();
            Start();
        }

        public static void Start()
        {
            Engine.Output = TextWriter.Null;
            Program.Start();
        }

        /// <summary>Quits, which saves, and starts again.</summary>
        public static void Restart()
        {
            Engine.Quit();
            Start();
        }

        /// <summary>Quits, moves the save time back, and starts again.</summary>
        public static void RestartAfter(TimeSpan away, Action<GameData> change = null)
        {
            Engine.Quit();
            GameData.Load();
            GameData.data.saveTime = DateTime.Now - away;
            change?.Invoke(GameData.data);
            GameData.data.NewSave();
            Start();
        }

        public static void Run(params string[] commands)
        {
            foreach (string command in commands)
                Program.Run(command.Split(' '));
        }

        /// <summary>The screen point at the centre of tile (x, y).</summary>
        public static string Tile(int x, int y)
        {
            return (524 + 32 * x) + " " + (944 + 32 * y);
        }

        /// <summary>Builds buildings of one type on these tiles, with money enough.</summary>
        public static void Build(int type, params (int x, int y)[] tiles)
        {
            StatsManager.Instance.money += 1e6;
            Run("click GUI.BuildMode", "click BuildGUI.SelectBuilding " + type);
            foreach (var tile in tiles)
                Run("tap " + Tile(tile.x, tile.y));
            Run("click BuildingSystem.PlaceBuilding", "frames 15");
            StatsManager.Instance.money -= 1e6;
        }

        public static bool Printed(string line)
        {
            return Engine.Log.Contains(line);
        }
    }
}
