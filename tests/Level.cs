using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

// The engine's state is static, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Does Unity's part for the tests: builds a scene as the editor would and runs its frames.
static class Level
{
    public static readonly TileBase WallTile = new TileBase();
    public static readonly TileBase RockTile = new TileBase();

    public static void Load(Action build)
    {
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Rock.rocksBroken = false;
        SceneManager.RegisterScene(0, build);
        SceneManager.LoadScene(0);
    }

    public static void Run(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime); frame++)
        {
            Engine.RunFrame();
        }
    }

    public static GameObject Object(string name, float x, float y, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    public static GameObject Body(string name, float x, float y, string tag = "Untagged")
    {
        GameObject body = Object(name, x, y, tag);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<CircleCollider2D>().radius = 0.3f;
        return body;
    }

    // A follower on a layer of its own, with its carrying visual and a health bar child.
    public static Needs Follower(float x, float y, float hungerRate)
    {
        GameObject follower = Body("Follower", x, y);
        follower.layer = 8;
        follower.AddComponent<MinionNavigator>();
        Needs needs = follower.AddComponent<Needs>();
        needs.hungerRate = hungerRate;
        needs.carryingFoodVisual = Object("Carried Crystal", x, y);
        needs.carryingFoodVisual.SetActive(false);
        GameObject bar = Object("Health Bar", x, y);
        bar.transform.SetParent(follower.transform);
        bar.AddComponent<HealthBar>();
        bar.AddComponent<SpriteRenderer>();
        return needs;
    }

    public static Food Crystal(float x, float y)
    {
        GameObject crystal = Object("Crystal", x, y);
        crystal.AddComponent<CircleCollider2D>().isTrigger = true;
        return crystal.AddComponent<Food>();
    }

    // Rows from the top down, the last row at y = 0: '#' a wall tile, 'R' a rock tile.
    public static Tilemap Map(params string[] rows)
    {
        GameObject grid = Object("Tilemap", 0, 0);
        Tilemap map = grid.AddComponent<Tilemap>();
        grid.AddComponent<TilemapCollider2D>();
        grid.AddComponent<Pathfinder>();
        for (int row = 0; row < rows.Length; row++)
        {
            for (int x = 0; x < rows[row].Length; x++)
            {
                TileBase tile = rows[row][x] == '#' ? WallTile : rows[row][x] == 'R' ? RockTile : null;
                if (tile != null)
                {
                    map.SetTile(new Vector3Int(x, rows.Length - 1 - row, 0), tile);
                }
            }
        }
        return map;
    }

    // The main camera at (0, 0, -10), 60 pixels a unit; ScreenPoint gives the mouse position over a world point.
    public static Camera MainCamera()
    {
        GameObject camera = Object("Main Camera", 0, 0, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        return camera.AddComponent<Camera>();
    }

    public static Vector3 ScreenPoint(float x, float y) => new Vector3(400 + x * 60, 300 + y * 60, 0);
}
