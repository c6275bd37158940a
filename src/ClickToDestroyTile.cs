using UnityEngine;
using UnityEngine.Tilemaps;

public class ClickToDestroyTile : MonoBehaviour
{
    Tilemap tilemap;

    void Awake()
    {
        tilemap = GetComponent<Tilemap>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 clickpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3Int cellpos = tilemap.WorldToCell(clickpos);
            // Clamping keeps a click outside the map on the nearest bounds cell, so that edge cell
            // is cleared instead; max is exclusive, so the last cell inside is max - one.
            cellpos.Clamp(tilemap.cellBounds.min, tilemap.cellBounds.max - Vector3Int.one);
            tilemap.SetTile(cellpos, null);
        }
    }
}
