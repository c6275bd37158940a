// The start: does Unity's part for the game and no more. It builds the level in code as its scene
// would, loads it, plays it with scripted input as a player would, and prints what happens.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Program
{
    // '#' wall, 'R' rock, '*' crystal, 'S' ship, 'P' player, 'F' follower; the last row is y = 0.
    static readonly string[] Rows =
    {
        "################",
        "#......#...*...#",
        "#..FFF.R.......#",
        "#.P....R...*...#",
        "#......R.......#",
        "#......#...*...#",
        "#..S...#.......#",
        "################",
    };

    /// <summary>
    /// BuildLevel fills these on each load of scene 0 and Play reads them, so after a reload they
    /// refer to the new level's objects.
    /// </summary>
    static Tilemap map;
    /// <summary>
    /// Cells that held rock when the level was built. This map has three, all at x = 7 (y = 5, 4
    /// and 3), and Play counts how many of them now have no tile.
    /// </summary>
    static readonly List<Vector3Int> rockCells = new List<Vector3Int>();
    static DirectPlayerControl player;
    /// <summary>
    /// Filled in reading order, so follower 1 is the leftmost F, at cell (3, 5).
    /// </summary>
    static readonly List<Needs> followers = new List<Needs>();
    static Broken ship;
    static Text counter;
    static Camera view;
    static readonly Dictionary<string, string> shown = new Dictionary<string, string>();
    /// <summary>
    /// Frames played so far. With Time.deltaTime fixed at 0.02 s, frame 375 is 7.5 s.
    /// </summary>
    static int frame;

    public static int Main()
    {
        // BuildLevel is what scene 0 runs when it loads, and it also sets the fields the loop
        // below reads, such as ship.
        SceneManager.RegisterScene(0, BuildLevel);
        SceneManager.LoadScene(0);
        bool repaired = false;
        // The loop stops once the ship reports repaired or after 6000 frames, which is 120 s at
        // 0.02 s a frame.
        while (!repaired && frame < 6000)
        {
            // These are the seconds before this frame. Frame 375 gives 7.5 s, the first frame with
            // Horizontal at 1. It stays 1 for 175 frames, is -1 for the 25 frames from 11 s, and
            // is 0 after that.
            float time = frame * Time.deltaTime;
            // Walk to the rock wall after the intro, drill through it, then step back and stand.
            Input.SetAxis("Horizontal", time >= 7.5f && time < 11f ? 1 : time >= 11f && time < 11.5f ? -1 : 0);
            Play();
            repaired = ship.repaired;
        }
        // Input clears the scroll when a frame ends, so only one frame sees this scroll.
        Input.mouseScrollDelta = new Vector2(0, 1);
        Play();
        // A key press also lasts one frame. If it leads to a scene load, Engine does the load at
        // the end of that frame, so only the second Play runs the new objects' Start.
        Input.PressKey(KeyCode.R);
        Play();
        Play();
        // The exit code is 0 only if the ship was repaired and the counter reads 0/3. BuildLevel
        // reassigns counter on each load, so this reads the counter of the last level loaded.
        return repaired && counter.text == "0/3" ? 0 : 1;
    }

    static void Play()
    {
        // RunFrame comes before frame++, so the first frame's lines print at 0.02 s.
        Engine.RunFrame();
        frame++;
        Show("ship", counter.text + (ship.victoryScreen.activeSelf ? ", victory screen shown" : ""));
        Show("tiles drilled", rockCells.Count(cell => !map.HasTile(cell)).ToString());
        Animation clips = player.GetComponent<Animation>();
        // This takes the first of the three clips that is playing, with IsPlaying as the test.
        // Player Appear is 1 s long, which is 50 frames of advance, while the looping clips never
        // end.
        string clip = new[] { "Player Appear", "Basic Idle", "Basic Move" }.FirstOrDefault(clips.IsPlaying) ?? "no clip";
        // The player has no SpriteRenderer of its own, so this reads the child Player Sprite.
        Show("player", clip + ", facing " + (player.GetComponentInChildren<SpriteRenderer>().flipX ? "left" : "right"));
        for (int i = 0; i < followers.Count; i++)
        {
            // A destroyed follower converts to false under Unity's fake null and prints as
            // starved. Food and health ride in the detail, so a change in them alone prints
            // nothing.
            Needs needs = followers[i];
            Show("follower " + (i + 1), needs ? needs.need + (needs.hasFood ? ", carrying a crystal" : "") : "starved",
                needs ? $", food {needs.food:0.00}, health {needs.health:0.00}" : "");
        }
        Vector3 at = view.transform.position;
        // Position is rounded to whole units and size to two decimals, so a line prints only when
        // one of those rounded figures changes.
        Show("camera", $"at ({at.x:0}, {at.y:0}), size {view.orthographicSize:0.00}");
    }

    // Prints a line when what is seen changes; the detail rides along without counting as a change.
    static void Show(string what, string value, string detail = "")
    {
        // An unseen label gives null, so its first value always prints.
        if (shown.GetValueOrDefault(what) != value)
        {
            shown[what] = value;
            // Time is right-aligned in six characters, so frame 375 prints "  7.50s".
            Console.WriteLine($"{frame * Time.deltaTime,6:0.00}s  {what}: {value}{detail}");
        }
    }

    static GameObject Make(string name, Vector3 at, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.position = at;
        return made;
    }

    /// <summary>
    /// Outside a scene load, Engine runs Awake as each component is added, so T's Awake already
    /// finds the body and the collider. During a load, every Awake waits until the level is built.
    /// </summary>
    static T Body<T>(string name, Vector3 at, string tag = "Untagged") where T : Component, new()
    {
        GameObject body = Make(name, at, tag);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<CircleCollider2D>().radius = 0.3f;
        return body.AddComponent<T>();
    }

    static void BuildLevel()
    {
        GameObject level = Make("Level", new Vector3(0, 0, 0));
        // Walls and rock share this tilemap, and its TilemapCollider2D makes Physics2D treat every
        // tile on it as solid.
        map = level.AddComponent<Tilemap>();
        level.AddComponent<TilemapCollider2D>();
        level.AddComponent<Pathfinder>();
        Rock rock = level.AddComponent<Rock>();
        // Walls and rock differ only in which tile object a cell holds. rockTiles names rockTile
        // alone.
        var wallTile = new TileBase();
        var rockTile = new TileBase();
        rock.rockTiles = new List<TileBase> { rockTile };
        rock.destroyedPrefab = Make("Rubble", new Vector3(0, 0, 0)).transform;
        // The template is kept inactive because Engine.Live skips inactive objects, so it gets no
        // Start or Update of its own.
        rock.destroyedPrefab.gameObject.SetActive(false);
        rock.drillEffect = Make("Drill Effect", new Vector3(0, 0, 0)).transform;
        // Without these clears, a reload would keep the old level's cells and followers.
        rockCells.Clear();
        followers.Clear();
        for (int row = 0; row < Rows.Length; row++)
        {
            for (int x = 0; x < Rows[row].Length; x++)
            {
                // Row 0 is the top row. So P, at row 3 and column 2, is cell (2, 4) and stands at
                // (2.5, 4.5).
                var cell = new Vector3Int(x, Rows.Length - 1 - row, 0);
                var at = new Vector3(x + 0.5f, cell.y + 0.5f, 0);
                switch (Rows[row][x])
                {
                    case '#':
                        map.SetTile(cell, wallTile);
                        break;
                    case 'R':
                        map.SetTile(cell, rockTile);
                        rockCells.Add(cell);
                        break;
                    case '*':
                        // Crystals have no Rigidbody2D, and Physics2D checks only pairs in which
                        // one side has a body. So crystals meet the player and followers but not
                        // each other or the ship.
                        GameObject crystal = Make("Crystal", at);
                        crystal.AddComponent<CircleCollider2D>().isTrigger = true;
                        crystal.AddComponent<Food>();
                        break;
                    case 'S':
                        GameObject shipObject = Make("Ship", at, "Ship");
                        // With radius 0.6 against a body's 0.3, a body touches the ship when their
                        // centres are less than 0.9 apart.
                        shipObject.AddComponent<CircleCollider2D>().radius = 0.6f;
                        ship = shipObject.AddComponent<Broken>();
                        ship.uiText = counter = Make("Counter", at).AddComponent<Text>();
                        ship.victoryScreen = Make("Victory Screen", at);
                        ship.victoryScreen.SetActive(false);
                        break;
                    case 'P':
                        player = Body<DirectPlayerControl>("Player", at, "Player");
                        Animation clips = player.gameObject.AddComponent<Animation>();
                        clips.AddClip("Player Appear", 1);
                        clips.AddClip("Basic Idle", float.PositiveInfinity);
                        clips.AddClip("Basic Move", float.PositiveInfinity);
                        player.gameObject.AddComponent<CharacterAnimationController>();
                        player.gameObject.AddComponent<FaceMovementDir>();
                        Make("Player Sprite", at).AddComponent<SpriteRenderer>().transform.SetParent(player.transform);
                        break;
                    case 'F':
                        Needs needs = Body<MinionNavigator>("Follower", at).gameObject.AddComponent<Needs>();
                        needs.gameObject.layer = 8;
                        // followers.Count is read before this follower is added, so hungerRate is
                        // 0.1, 0.08 and 0.06 for followers 1 to 3.
                        needs.hungerRate = 0.1f - 0.02f * followers.Count;
                        needs.carryingFoodVisual = Make("Carried Crystal", at);
                        needs.carryingFoodVisual.SetActive(false);
                        GameObject bar = Make("Health Bar", at);
                        bar.AddComponent<SpriteRenderer>();
                        bar.AddComponent<HealthBar>();
                        // As a child, the bar is destroyed along with its follower when Engine's
                        // Kill runs.
                        bar.transform.SetParent(needs.transform);
                        followers.Add(needs);
                        break;
                }
            }
        }
        // The camera starts over the player's cell centre, 10 units back. The MainCamera tag is
        // what Camera.main looks for.
        view = Make("Main Camera", new Vector3(2.5f, 4.5f, -10), "MainCamera").AddComponent<Camera>();
        view.gameObject.AddComponent<CameraFollow>().target = player;
        view.gameObject.AddComponent<Zoom>();
        Make("Scene Changer", new Vector3(0, 0, 0)).AddComponent<ChangeScene>();
    }
}
