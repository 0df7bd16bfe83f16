/*
 * Drives a fresh GameScene through Play lines and checks the grid, labels, tooltip and camera it
 * leaves behind. xUnit makes a new GameTests for each test, so each test gets its own GameScene,
 * whose constructor clears the engine's static scene and input. Helpers turn grid cells into
 * screen pixels for click and right-click lines, and read tiles, levels and price labels back from
 * the scene.
 */
using System;
using System.IO;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Plays the scene that example/ builds, one fresh scene a test; the engine's scene is one per
/// process, so these run one at a time in this one class.
/// </summary>
public class GameTests
{
    GameScene game = new GameScene();

    /// <summary>
    /// Fails on the first line Play can't read and uses that line as the message, so a mistyped
    /// command is not skipped silently.
    /// </summary>
    void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.True(game.Play(line), line);
        }
    }

    /// <summary>
    /// On the default 800 by 600 screen with size 5, one world unit is 600 / (2 * 5) = 60 pixels,
    /// and (400, 300) is the camera's centre. So Click(1, 0) gives "click 460 300", which is world
    /// point (1, 0). This only lines up while the camera is unpanned and unzoomed.
    /// </summary>
    static string Click(int column, int row, string command = "click")
    {
        return command + " " + (400 + 60 * column) + " " + (300 + 60 * row);
    }

    static string RightClick(int column, int row)
    {
        // The drag starts and ends on the same pixel, so it is a right press and release with no
        // pan: RightClick(1, 0) gives "drag 460 300 460 300".
        return Click(column, row, "drag") + " " + (400 + 60 * column) + " " + (300 + 60 * row);
    }

    TileInfo Tile(int column, int row)
    {
        TileInfo tile;
        // Returns the out value as GetTile leaves it; the tests expect null for a cell with no
        // tile.
        game.grid.gridMap[game.grid.planetNumber].GetTile(column, row, out tile);
        return tile;
    }

    int Level(int column, int row)
    {
        // Needs a tile with TileProperties; without one, GetComponent returns null and reading
        // level throws.
        return Tile(column, row).GetComponent<TileProperties>().level;
    }

    string Price(int button)
    {
        return game.buttons[button].transform.FindChild("MineralsCost").GetComponent<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void NewGameIsACentreTileWithItsEightOpenNeighbours()
    {
        Assert.Equal("CenterTile", Tile(0, 0).TileType);
        for (int i = 0; i < 8; i++)
        {
            // Each of the eight rows of tileNeighbors gives a column and a row, used here as cells
            // around the centre.
            Assert.True(Tile(game.grid.tileNeighbors[i, 0], game.grid.tileNeighbors[i, 1]).IsActive);
        }
        // (2, 0) is two columns out, beyond the centre's neighbours, so no tile exists there yet.
        Assert.Null(Tile(2, 0));
    }

    [Fact]
    public void PlacingAMinePaysItsPriceSpreadsOpenTilesAndLevelsTheSameType()
    {
        Play("build MineTile", Click(1, 0));
        Assert.Equal("MineTile", Tile(1, 0).TileType);
        Assert.Equal("64", game.resourceManager.mineralsText.text);
        Assert.True(Tile(2, 1).IsActive);

        // Keeps Alpha3 down for 16 frames, then places the second mine on (2, 0), next to the
        // first.
        Play("hold 3 0.25", Click(2, 0));
        Assert.Equal(1, Level(1, 0));
        Assert.Equal(0, Level(2, 0));
        Assert.Equal(3, game.resourceManager.mineralsPerMinute);
    }

    [Fact]
    public void BuildingsProduceEverySecond()
    {
        // "wait 4" runs 256 frames after both buildings are placed.
        Play("build MineTile", Click(1, 0), "build PowerStationTile", Click(-1, 0), "wait 4");
        Assert.Equal("10", game.resourceManager.mineralsText.text);
        Assert.Equal("101", game.resourceManager.energyText.text);
    }

    [Fact]
    public void PriceLabelsFollowTheCost()
    {
        Assert.Equal("36", Price(0));
        Assert.Equal("58", Price(1));
        Play("build MineTile", Click(1, 0));
        // One mine doubles the mine's price label, from 36 to 72.
        Assert.Equal("72", Price(0));
    }

    [Fact]
    public void RightClickShowsABuildingsInfoAndNothingForAnOpenTile()
    {
        // (-1, 0) is still an open tile, so right-clicking it leaves the tooltip empty.
        Play("build MineTile", Click(1, 0), RightClick(-1, 0));
        Assert.Equal(string.Empty, game.tooltip.text);
        Play(RightClick(1, 0));
        Assert.StartsWith("Mine level 1 .", game.tooltip.text);
    }

    [Fact]
    public void HoveringAResourcePanelShowsItsTotals()
    {
        Play("build MineTile", Click(1, 0), "hover minerals");
        Assert.Contains("gathering 1 minerals per second! \n With: 1 mines.", game.tooltip.text);
        Play("hover energy");
        Assert.Contains("generating -0.5 energy per second! \n With: 0 power stations.", game.tooltip.text);
    }

    [Fact]
    public void RightDragPansAndTheWheelZooms()
    {
        Play("drag 400 300 480 240", "scroll -2");
        // Compares to 5 decimal places, because the pan is a float result.
        Assert.Equal(-0.2f, game.camera.transform.position.x, 5);
        Assert.Equal(0.2f, game.camera.transform.position.y, 5);
        Assert.Equal(4, game.camera.orthographicSize);
    }

    [Fact]
    public void ABillionMineralsLoadsTheEnding()
    {
        // Each "hold 3 1" is 64 frames with Alpha3 down; the ending is requested only during the
        // second hold.
        Play("hold 3 1");
        Assert.False(game.Ended);
        Play("hold 3 1");
        Assert.Equal("ending", SceneManager.requestedScene);
    }

    [Fact]
    public void EnergyBelowZeroLoadsTheEnding()
    {
        // Sets the field directly to start with a small energy store, which the mine's drain (-0.5
        // per second in the hover test) uses up. The scene survives the first 16 frames and ends
        // within the next 32.
        game.resourceManager.energy = 0.25;
        Play("build MineTile", Click(1, 0), "wait 0.25");
        Assert.False(game.Ended);
        Play("wait 0.5");
        Assert.Equal("ending", SceneManager.requestedScene);
    }

    [Fact]
    public void PrintTileNeighborsLogsTheEightNeighbours()
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Debug.Log writes to Console, so the output is captured by swapping Console.Out. It is
        // restored before the assertion, so a failed check doesn't leave the writer swapped.
        Console.SetOut(output);
        game.grid.PrintTileNeighbors(2, 3);
        Console.SetOut(console);
        Assert.Equal("Tile2_3 neighbros: (1) Tile_3_3 (2) Tile_3_2 (3) Tile_2_2 (4) Tile_1_2 (5) Tile_1_3 "
            + "(6) Tile_1_4 (7) Tile_2_4 (8) Tile_3_4 " + Environment.NewLine, output.ToString());
    }

    [Fact]
    public void NothingIsPlacedWithNoBuildingPickedTooFewMineralsOrOnATileNotOpen()
    {
        Play(Click(1, 0));
        Assert.True(Tile(1, 0).IsActive);
        Play("build MineTile", Click(0, 0));
        Assert.Equal("CenterTile", Tile(0, 0).TileType);
        // After the first mine 64 minerals remain, and the next mine costs 72, so the click on
        // (-1, 0) can't pay and the tile stays open.
        Play(Click(1, 0), Click(-1, 0));
        Assert.True(Tile(-1, 0).IsActive);
        Assert.Equal("64", game.resourceManager.mineralsText.text);
    }

    [Fact]
    public void NoTileIsMadePastGridMaxSize()
    {
        // Set after the constructor's first frame, so it only limits tiles made later, such as
        // those spread from the mine at (1, 0).
        game.grid.gridMaxSize = 1;
        Play("build MineTile", Click(1, 0));
        Assert.Null(Tile(2, 0));
    }

    [Fact]
    public void OnlyTheSameTypeLevelsUp()
    {
        // The power station's price of 58 fits in the 64 left after the mine, so both get placed
        // side by side.
        Play("build MineTile", Click(1, 0), "build PowerStationTile", Click(2, 0));
        Assert.Equal(0, Level(1, 0));
        Assert.Equal(0, Level(2, 0));
    }

    [Fact]
    public void GridInputIsBlockedWhileThePointerIsOverTheUI()
    {
        Play("build MineTile");
        // Set directly rather than through OverUI, so the flag stays on for every frame of the
        // next lines.
        game.eventSystem.pointerOverUI = true;
        Play(Click(1, 0), "scroll 1", "drag 400 300 480 240");
        Assert.True(Tile(1, 0).IsActive);
        Assert.Equal(5, game.camera.orthographicSize);
        Assert.Equal(0, game.camera.transform.position.x);
    }

    [Fact]
    public void ZoomNeverTakesTheSizeToZeroAndStillWorksAfter()
    {
        Play("scroll -10", "scroll 1");
        Assert.Equal(5.5f, game.camera.orthographicSize);
    }
}
