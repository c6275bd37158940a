/*
 * Whenever the navigator is idle, picks a random cell inside the tilemap bounds and sends the
 * navigator to that cell's world corner.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class RandomMover : MonoBehaviour
{
    MinionNavigator navigator;
    Tilemap tilemap;

    void Awake()
    {
        navigator = GetComponent<MinionNavigator>();
        tilemap = FindObjectOfType<Tilemap>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!navigator.headedToDestination)
        {
            // Integer Random.Range excludes the max, so x and y stay inside the bounds.
            int x = Random.Range(tilemap.cellBounds.xMin, tilemap.cellBounds.xMax);
            int y = Random.Range(tilemap.cellBounds.yMin, tilemap.cellBounds.yMax);
            Vector3 pos = tilemap.CellToWorld(new Vector3Int(x, y, 0));
            navigator.SetDestination(pos);
        }
    }
}
