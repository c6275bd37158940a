// A stand-in for the Unity engine, not Unity: a tilemap of square cells, with only the members
// the scripts in src/ call and a tile for the host to set.
using System;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public class TileBase
    {
    }

    // Makes its tilemap solid: each tile is a box of cellSize.
    public class TilemapCollider2D : Collider2D
    {
    }

    public class Tilemap : Component
    {
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public Vector3 cellSize => new Vector3(1, 1, 1);

        // Grows to hold every tile set and never shrinks; max is exclusive.
        public BoundsInt cellBounds { get; private set; }

        public Vector3Int WorldToCell(Vector3 p) =>
            new Vector3Int((int)MathF.Floor(p.x / cellSize.x), (int)MathF.Floor(p.y / cellSize.y), (int)MathF.Floor(p.z / cellSize.z));

        public Vector3 CellToWorld(Vector3Int cell) => new Vector3(cell.x * cellSize.x, cell.y * cellSize.y, cell.z * cellSize.z);

        public bool HasTile(Vector3Int cell) => tiles.ContainsKey(cell);

        public TileBase GetTile(Vector3Int cell) => tiles.GetValueOrDefault(cell);

        public void SetTile(Vector3Int cell, TileBase tile)
        {
            if (tile == null)
            {
                tiles.Remove(cell);
                return;
            }
            Vector3Int end = cell + Vector3Int.one;
            BoundsInt bounds = cellBounds;
            bool empty = bounds.min == bounds.max;
            bounds.min = empty ? cell : new Vector3Int(Math.Min(bounds.min.x, cell.x), Math.Min(bounds.min.y, cell.y), Math.Min(bounds.min.z, cell.z));
            bounds.max = empty ? end : new Vector3Int(Math.Max(bounds.max.x, end.x), Math.Max(bounds.max.y, end.y), Math.Max(bounds.max.z, end.z));
            cellBounds = bounds;
            tiles[cell] = tile;
        }
    }
}
