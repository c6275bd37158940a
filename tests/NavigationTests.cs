/*
 * Checks the grid pathfinder and the movers built on it: shortest paths over empty cells, no path
 * into tiles or sealed cells, click-to-move, giving up on an unreachable waypoint, random
 * wandering and click-to-clear tiles. Each test loads a fresh scene, then calls
 * Pathfinder.Instance or drives input and runs frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class NavigationTests
{
    static MinionNavigator Minion(float x, float y) => Level.Body("Minion", x, y).AddComponent<MinionNavigator>();

    [Fact]
    public void APathAroundAWallIsAShortestOneOverEmptyCells()
    {
        Tilemap map = null;
        Level.Load(() => map = Level.Map(
            "#######",
            "#.....#",
            "#.###.#",
            "#..#..#",
            "#..#..#",
            "#######"));
        Pathfinder.Path path = Pathfinder.Instance.GetPath(new Vector3(1.5f, 1.5f, 0), new Vector3(5.5f, 1.5f, 0));
        Vector3Int[] cells = path.points.Select(p => map.WorldToCell(p)).ToArray();
        // Column 3 is wall for y 1 to 3, so from (1, 1) the path goes up to (1, 4), across to (5,
        // 4) and down to (5, 1). That is 3 + 4 + 3 = 10 cells, with the start cell not counted.
        Assert.Equal(10, cells.Length);
        Assert.Equal(new Vector3Int(5, 1, 0), cells[^1]);
        // Counting from the start cell, each step must be one orthogonal move onto a cell with no
        // tile.
        Vector3Int previous = new Vector3Int(1, 1, 0);
        foreach (Vector3Int cell in cells)
        {
            Assert.False(map.HasTile(cell));
            Assert.Equal(1, Mathf.Abs(cell.x - previous.x) + Mathf.Abs(cell.y - previous.y));
            previous = cell;
        }
    }

    [Fact]
    public void NoPathIntoATileOrAWalledOffCellAndNoPointsForTheStartCell()
    {
        Level.Load(() => Level.Map(
            "#####",
            "#.#.#",
            "#####"));
        // Cell (2, 1) is a wall and it seals off (3, 1), so both calls return null. Two points in
        // one cell give a path with no points.
        Assert.Null(Pathfinder.Instance.GetPath(new Vector3(1.5f, 1.5f, 0), new Vector3(2.5f, 1.5f, 0)));
        Assert.Null(Pathfinder.Instance.GetPath(new Vector3(1.5f, 1.5f, 0), new Vector3(3.5f, 1.5f, 0)));
        Assert.Empty(Pathfinder.Instance.GetPath(new Vector3(1.2f, 1.2f, 0), new Vector3(1.8f, 1.7f, 0)).points);
    }

    [Fact]
    public void AMoveClickSendsTheMinionToThePointUnderTheMouse()
    {
        MinionNavigator minion = null;
        Level.Load(() =>
        {
            Level.Map(
                "#######",
                "#.....#",
                "#.....#",
                "#######");
            Level.MainCamera();
            minion = Minion(1.5f, 1.5f);
            minion.gameObject.AddComponent<ClickToNavigate>();
        });
        Input.mousePosition = Level.ScreenPoint(4.5f, 2.5f);
        Input.PressButton("Move");
        Level.Run(2);
        Assert.False(minion.headedToDestination);
        // The minion is expected to stop at x 4 rather than the 4.5 clicked, with y exact.
        Assert.Equal(new Vector3(4, 2.5f, 0), minion.transform.position);
        // A click on its own cell leaves it where it is, arrived.
        Input.mousePosition = Level.ScreenPoint(4.5f, 2.2f);
        Input.PressButton("Move");
        // The point (4.5, 2.2) falls in cell (4, 2), the same cell that holds the minion at (4,
        // 2.5).
        Level.Run(0.5f);
        Assert.False(minion.headedToDestination);
        Assert.Equal(new Vector3(4, 2.5f, 0), minion.transform.position);
    }

    [Fact]
    public void AWaypointTheMinionCannotReachIsSkippedAfterASecond()
    {
        MinionNavigator minion = null;
        Level.Load(() =>
        {
            Level.Map(
                "####",
                "#..#",
                "##.#",
                "####");
            minion = Minion(1.5f, 2.5f);
        });
        minion.SetDestination(new Vector3(2.5f, 1.5f, 0));
        Level.Run(0.5f);
        Assert.True(minion.headedToDestination);
        Level.Run(1);
        Assert.False(minion.headedToDestination);
        // The minion is still headed there at 0.5 s and has given up by 1.5 s, never dropping
        // below y 2.2 toward the lower cell.
        Assert.True(minion.transform.position.y > 2.2f);
    }

    [Fact]
    public void TheRandomMoverKeepsPickingNewDestinations()
    {
        MinionNavigator minion = null;
        Level.Load(() =>
        {
            Level.Map(
                "######",
                "#....#",
                "#.#..#",
                "#....#",
                "######");
            minion = Minion(1.5f, 1.5f);
            minion.gameObject.AddComponent<RandomMover>();
        });
        // 160 s of wandering come first, then a thousand single frames must show more than two
        // distinct destinations.
        Level.Run(160);
        var destinations = new HashSet<Vector3>();
        for (int frame = 0; frame < 1000; frame++)
        {
            Level.Run(0.02f);
            destinations.Add(minion.destination);
        }
        Assert.True(destinations.Count > 2);
    }

    [Fact]
    public void AClickClearsTheTileUnderTheMouseOrTheNearestEdgeCell()
    {
        Tilemap map = null;
        Level.Load(() =>
        {
            map = Level.Map(
                "#####",
                "#####",
                "#####");
            map.gameObject.AddComponent<ClickToDestroyTile>();
            Level.MainCamera();
        });
        // The clicks land on cell (2, 1), to the right of the map at x 9, and above it at y 7. The
        // off-map clicks clear the nearest edge cells, (4, 1) and (0, 2), while (3, 1) stays.
        foreach (Vector3 world in new[] { new Vector3(2.5f, 1.5f, 0), new Vector3(9, 1.5f, 0), new Vector3(0.5f, 7, 0) })
        {
            Input.mousePosition = Level.ScreenPoint(world.x, world.y);
            Input.PressMouseButton(0);
            Level.Run(0.02f);
        }
        Assert.False(map.HasTile(new Vector3Int(2, 1, 0)));
        Assert.False(map.HasTile(new Vector3Int(4, 1, 0)));
        Assert.False(map.HasTile(new Vector3Int(0, 2, 0)));
        Assert.True(map.HasTile(new Vector3Int(3, 1, 0)));
    }
}
