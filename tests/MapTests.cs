/*
 * Drives the build and delete modes through scripted clicks and touches, then checks the marking
 * frames, the cost text, the money and the saved buildings. Each test starts from Game.New, sends
 * command strings through Game.Run and reads state straight off the singletons. Game.Restart
 * reloads from the save, so any assert made after it checks what was persisted. Frames counts the
 * entries in the building system's frame dictionary, which is the number of tiles currently
 * marked.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using GUI = Reactor.GUI;

namespace Reactor.Tests
{
    public class MapTests
    {
        static int Frames()
        {
            return BuildingSystem.Instance.framesDict.Count;
        }

        /// <summary>Holds the finger on a tile long enough to paint, then drags over the others.</summary>
        static void Drag(params (int x, int y)[] tiles)
        {
            Game.Run("touch began " + Game.Tile(tiles[0].x, tiles[0].y));
            // The first tile is held for five stationary frames before any move, so the gesture is
            // read as painting rather than as a pan.
            for (int i = 0; i < 5; i++)
                Game.Run("touch stationary " + Game.Tile(tiles[0].x, tiles[0].y));
            // The first tile is sent again as a move, so the stroke passes over every listed tile,
            // the start included.
            foreach (var tile in tiles)
                Game.Run("touch moved " + Game.Tile(tile.x, tile.y));
            Game.Run("touch ended " + Game.Tile(tiles.Last().x, tiles.Last().y));
        }

        [Fact]
        public void PickTapAndDragTilesThenBuildPaysAndPlacesThem()
        {
            Game.New();
            Game.Run("click GUI.BuildMode", "click BuildGUI.SelectBuilding 0");
            Assert.True(GUI.Instance.buildMode);
            Game.Run("tap " + Game.Tile(1, 1), "tap " + Game.Tile(2, 1));
            Drag((3, 1), (4, 1), (5, 1));
            // Two taps and a three-tile drag mark (1,1) through (5,1). The taps on (6,1), which is
            // a mountain tile, and on (9,9) leave the count at five. Five marked tiles cost 50.00,
            // and the text is white because the starting 100 covers that.
            Game.Run("tap " + Game.Tile(6, 1), "tap " + Game.Tile(9, 9), "frames 1");
            Assert.Equal(5, Frames());
            Assert.Equal("BUILD COST: 50.00", BuildingSystem.Instance.buildCostText.text);
            Assert.Equal(Color.white, BuildingSystem.Instance.buildCostText.color);

            // The tap on (1,2) comes after placing and adds neither a frame nor a building. The
            // twelve frames let the placement finish.
            Game.Run("click BuildingSystem.PlaceBuilding", "tap " + Game.Tile(1, 2), "frames 12");
            // Money spent is read as 100 plus staticMoney minus money, and it must equal the 50
            // shown as the cost.
            Assert.Equal(50, 100 + StatsManager.Instance.staticMoney - StatsManager.Instance.money);
            Assert.Equal(5, GameData.data.buildingsScripts.Count);
            Assert.Equal(0, Frames());
            Assert.False(GUI.Instance.buildMode);
            // After the reload, all five buildings are still in the saved list.
            Game.Restart();
            Assert.Equal(5, GameData.data.buildingsScripts.Count);
        }

        [Fact]
        public void TooLittleMoneyShowsTheMessageAndPlacesNothing()
        {
            Game.New();
            // Building type 2 on a single tile already costs more than the starting 100, so the
            // cost text turns red and placing is refused.
            Game.Run("click GUI.BuildMode", "click BuildGUI.SelectBuilding 2", "tap " + Game.Tile(1, 1), "frames 1");
            Assert.Equal(Color.red, BuildingSystem.Instance.buildCostText.color);
            Game.Run("click BuildingSystem.PlaceBuilding");
            Assert.Equal("NOT ENOUGH MONEY", GUI.Instance.messageText.text);
            Assert.True(GUI.Instance.messageText.gameObject.activeSelf);
            Assert.Empty(GameData.data.buildingsScripts);
            Assert.Equal(100, StatsManager.Instance.money);
        }

        [Fact]
        public void BuiltTilesTakeNoFrameCancelClearsTheFramesAndExitLeaves()
        {
            Game.New();
            // A building already stands on (1,1), so tapping that tile in build mode marks
            // nothing.
            Game.Build(0, (1, 1));
            Game.Run("click GUI.BuildMode", "click BuildGUI.SelectBuilding 0", "tap " + Game.Tile(1, 1));
            Assert.Equal(0, Frames());
            // (2,2) is marked, then cancel clears it and leaves build mode. The two frames let
            // that finish.
            Game.Run("tap " + Game.Tile(2, 2), "click GUI.CancelBuild", "frames 2");
            Assert.Equal(0, Frames());
            Assert.False(GUI.Instance.buildMode);

            Game.Run("click GUI.BuildMode", "click BuildGUI.SelectBuilding 0");
            // Entering build mode again shows the exit button, and that button leaves the mode
            // without placing anything.
            Assert.True(GUI.Instance.exitBuildModeButton.activeSelf);
            Game.Run("click GUI.ExitBuildOrDeleteMode");
            Assert.False(GUI.Instance.buildMode);
        }

        [Fact]
        public void ADragThatStartsOnAMarkedTileOnlyErases()
        {
            Game.New();
            // (1,1) and (2,1) are marked first. A stroke that starts on the marked (1,1) then
            // clears both and does not mark (3,1), so the count ends at zero.
            Game.Run("click GUI.BuildMode", "click BuildGUI.SelectBuilding 0", "tap " + Game.Tile(1, 1), "tap " + Game.Tile(2, 1));
            Drag((1, 1), (2, 1), (3, 1));
            Assert.Equal(0, Frames());
        }

        [Fact]
        public void AShortTouchIsATapAndALongerOneAPan()
        {
            Game.New();
            Game.Run("click GUI.BuildMode", "click BuildGUI.SelectBuilding 0");
            // Tile (x,y) is centred at (32x-16, 32y-16), as the turbine and mountain positions
            // show. This touch ends 96 units from its start and counts as a tap that marks one
            // tile. The next touch ends 128 units away, is taken as a pan and marks nothing.
            Game.Run("touch began " + Game.Tile(1, 1), "touch ended " + Game.Tile(4, 1));
            Assert.Equal(1, Frames());
            Game.Run("touch began " + Game.Tile(1, 2), "touch ended " + Game.Tile(5, 2));
            Assert.Equal(1, Frames());
        }

        [Fact]
        public void DeleteModeMarksBuildingsAndRemovesThemOrCancelKeepsThem()
        {
            Game.New();
            Game.Build(0, (1, 1), (2, 1), (3, 1));
            // Three buildings stand on (1,1), (2,1) and (3,1). In delete mode, the taps on (1,1)
            // and (2,1) mark those buildings and the tap on empty (1,3) marks nothing, which gives
            // two frames.
            Game.Run("click GUI.DeleteMode", "tap " + Game.Tile(1, 1), "tap " + Game.Tile(2, 1), "tap " + Game.Tile(1, 3));
            Assert.Equal(2, Frames());
            // Deleting removes the two marked buildings and leaves delete mode, so the following
            // tap on (3,1) marks nothing.
            Game.Run("click BuildingSystem.DeleteBuildings", "tap " + Game.Tile(3, 1), "frames 8");
            Assert.Equal(0, Frames());
            Assert.False(GUI.Instance.deleteMode);
            // The entry for (1,1) compares equal to null once its building is gone. Unity's
            // overloaded equality also treats a destroyed object as null.
            Assert.True(BuildingSystem.Instance.buildingsPos[new Vector2(1, 1)] == null);

            // Cancelling after marking (3,1) keeps that building, so it is the only one left in
            // the save after the restart.
            Game.Run("click GUI.DeleteMode", "tap " + Game.Tile(3, 1), "click GUI.CancelDelete", "frames 2");
            Assert.Equal(0, Frames());
            Game.Restart();
            Assert.Equal(new Vector2(3, 1), GameData.data.buildingsScripts.Select(b => new Vector2(b.x, b.y)).Single());
        }

        [Fact]
        public void MuteSilencesTheSoundsAndHidesTheIconAndLinksOpenTheirAddress()
        {
            Game.New();
            // Mute is pressed before the first tap, so marking (1,1) logs no frame sound and hides
            // the icon. Unmuting restores both the sound and the icon for the tap on (2,1).
            Game.Run("click GUI.MuteSound", "click GUI.BuildMode", "click BuildGUI.SelectBuilding 0", "tap " + Game.Tile(1, 1));
            Assert.False(GUI.Instance.soundIcon.activeSelf);
            Assert.False(Game.Printed("sound placeFrameAndRenewClip"));
            Game.Run("click GUI.MuteSound", "tap " + Game.Tile(2, 1));
            Assert.True(GUI.Instance.soundIcon.activeSelf);
            Assert.True(Game.Printed("sound placeFrameAndRenewClip"));

            // Each of the four link buttons logs one open line, and Rate opens the address held in
            // GUI.appstoreLink.
            Game.Run("click GUI.MailAZ", "click GUI.TwitterAZ", "click GUI.TwitterLORVIVIO", "click GUI.Rate");
            Assert.Equal(4, Engine.Log.Count(line => line.StartsWith("open ")));
            Assert.True(Game.Printed("open " + GUI.appstoreLink));
        }
    }
}
