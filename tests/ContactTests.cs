/*
 * Runs small tile maps through Level frames to check what happens on contact: the player drills
 * rock tiles into rubble, followers fetch crystals and deliver them to the ship, followers share
 * out crystals and wait behind rock, and a starving follower dies. Rock.rocksBroken is static, and
 * Level.Load clears it before each scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class ContactTests
{
    // A map whose 'R' tiles are rock, with a rubble prefab kept out of the scene and a drill effect.
    static Rock RockMap(params string[] rows)
    {
        Rock rock = Level.Map(rows).gameObject.AddComponent<Rock>();
        rock.rockTiles = new List<TileBase> { Level.RockTile };
        GameObject rubble = Level.Object("Rubble", 0, 0, "Rubble");
        // The prefab stays inactive, so the object the drill test finds by the Rubble tag is
        // expected to be the clone.
        rubble.SetActive(false);
        rock.destroyedPrefab = rubble.transform;
        rock.drillEffect = Level.Object("Drill Effect", 0, 0).transform;
        return rock;
    }

    [Fact]
    public void ThePlayerDrillsOutARockTileButNeverAWall()
    {
        Rock rock = null;
        Level.Load(() =>
        {
            rock = RockMap(
                "#####",
                "#..R#",
                "#####");
            Level.Body("Player", 1.5f, 1.5f, "Player").AddComponent<DirectPlayerControl>();
        });
        Tilemap map = rock.GetComponent<Tilemap>();
        Input.SetAxis("Horizontal", 1);
        // At 1 s the drill is running but the rock at cell (3, 1) still stands; by 2 s it is gone.
        Level.Run(1);
        Assert.True(rock.drillEffect.gameObject.activeSelf);
        Assert.True(map.HasTile(new Vector3Int(3, 1, 0)));
        Level.Run(1);
        Assert.False(map.HasTile(new Vector3Int(3, 1, 0)));
        Assert.True(Rock.rocksBroken);
        GameObject rubble = GameObject.FindGameObjectWithTag("Rubble");
        Assert.Equal("Rubble(Clone)", rubble.name);
        // The rubble is placed at the cell's corner, (3, 1, 0), as CellToWorld gives it, not at
        // the cell centre.
        Assert.Equal(new Vector3(3, 1, 0), rubble.transform.position);
        // Pushing on against the wall behind it wears nothing down.
        Level.Run(3);
        Assert.False(rock.drillEffect.gameObject.activeSelf);
        Assert.True(map.HasTile(new Vector3Int(4, 1, 0)));
    }

    [Fact]
    public void AHungryFollowerFetchesACrystalDeliversItAndWalksBackToThePlayer()
    {
        Needs follower = null;
        Food crystal = null;
        Broken ship = null;
        Transform player = null;
        Level.Load(() =>
        {
            Level.Map(
                "##########",
                "#........#",
                "#........#",
                "#........#",
                "##########");
            player = Level.Object("Player", 2.5f, 2.5f, "Player").transform;
            GameObject shipObject = Level.Object("Ship", 7.5f, 3.5f, "Ship");
            shipObject.AddComponent<CircleCollider2D>();
            ship = shipObject.AddComponent<Broken>();
            ship.uiText = shipObject.AddComponent<UnityEngine.UI.Text>();
            ship.victoryScreen = Level.Object("Victory", 0, 0);
            follower = Level.Follower(3.5f, 2.5f, 1);
            crystal = Level.Crystal(7.5f, 1.5f);
        });
        Level.Run(5.9f);
        Assert.Equal(1, follower.food);
        Level.Run(2);
        // A comparison with null is true here once the picked-up crystal has been destroyed.
        Assert.True(crystal == null);
        Assert.True(follower.hasFood);
        Assert.True(follower.carryingFoodVisual.activeSelf);
        Level.Run(2);
        // Two seconds carry the crystal to the ship, which counts it and writes 1 of 3.
        Assert.Equal(1, ship.crystalsApplied);
        Assert.Equal("1/3", ship.uiText.text);
        Assert.False(follower.carryingFoodVisual.activeSelf);
        Level.Run(1);
        Assert.True(Vector3.Distance(player.position, follower.transform.position) < 1.5f);
    }

    [Fact]
    public void FollowersNeverShareACrystalAndOneWithNoneWaitsForARockToBreak()
    {
        Needs first = null, second = null;
        Food near = null, behindRock = null;
        Level.Load(() =>
        {
            // The walls at x 5 above and below the rock at cell (5, 2) make the rock the only way
            // into the right half, where the second crystal lies.
            RockMap(
                "##########",
                "#....#...#",
                "#....R...#",
                "#....#...#",
                "##########");
            Level.Body("Player", 2.5f, 2.5f, "Player").AddComponent<DirectPlayerControl>();
            Level.Object("Ship", 7.5f, 1.5f, "Ship");
            first = Level.Follower(2.5f, 3.5f, 1);
            second = Level.Follower(2.5f, 1.5f, 1);
            near = Level.Crystal(4.5f, 3.5f);
            behindRock = Level.Crystal(7.5f, 2.5f);
        });
        Level.Run(7.2f);
        Assert.True(first.targetFood == near || first.hasFood);
        // The near crystal goes to the first follower. The second is left with only the walled-off
        // crystal, so it waits instead of reserving it.
        Assert.True(second.waitForRocks);
        Assert.False(behindRock.reserved);
        Input.SetAxis("Horizontal", 1);
        // 2.5 s of pushing right is expected to reach the rock and break it; the axis is then
        // zeroed.
        Level.Run(2.5f);
        Input.SetAxis("Horizontal", 0);
        Assert.True(Rock.rocksBroken);
        Level.Run(2);
        // Once the rock is gone, the waiting follower is expected to fetch the freed crystal
        // within two seconds.
        Assert.False(second.waitForRocks);
        Assert.True(second.hasFood);
        Assert.True(behindRock == null);
    }

    [Fact]
    public void AStarvingFollowerDiesWithItsHealthBarAndFreesTheCrystalItWasHeadedFor()
    {
        Needs follower = null;
        Food crystal = null;
        Level.Load(() =>
        {
            Level.Map("###########", "#.........#", "###########");
            Level.Object("Player", 1.5f, 1.5f, "Player");
            follower = Level.Follower(1.5f, 1.5f, 1);
            follower.healthRateHungry = 2.5f;
            crystal = Level.Crystal(9.5f, 1.5f);
        });
        HealthBar bar = follower.GetComponentInChildren<HealthBar>();
        Level.Run(7.2f);
        // If health starts at 1, losing 0.5 at 2.5 per second means hunger has drained it for 0.2
        // s by 7.2 s. Another 0.3 s would take 0.75, more than the 0.5 left.
        Assert.Equal(0.5f, follower.health, 2);
        Assert.True(crystal.reserved);
        Level.Run(0.3f);
        Assert.True(follower == null);
        // The health bar child is expected to be destroyed along with its follower, and the
        // reservation is released.
        Assert.True(bar == null);
        Assert.False(crystal.reserved);
    }
}
