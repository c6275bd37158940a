using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class Pathfinder : MonoBehaviour
{
    public static Pathfinder Instance;

    Tilemap tilemap;

    void Awake()
    {
        tilemap = GetComponent<Tilemap>(); // We need access to the tilemap to enforce valid navigation within the map
        // Last Pathfinder to wake becomes the shared instance, and destroying it clears the
        // instance.
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    private int GetTileIndex(Vector3Int coord)
    {
        // Row-major index over the bounds grid, one cell wider and taller than needed.
        return (coord.y-tilemap.cellBounds.yMin) * (tilemap.cellBounds.xMax - tilemap.cellBounds.xMin + 1) + (coord.x-tilemap.cellBounds.xMin);
    }

    private int GetTileIndex(int x, int y)
    {
        return (y - tilemap.cellBounds.yMin) * (tilemap.cellBounds.xMax - tilemap.cellBounds.xMin + 1) + (x - tilemap.cellBounds.xMin);
    }

    private int GetGridDistance(Vector3Int from, Vector3Int to)
    {
        return Mathf.Abs(from.x - to.x) + Mathf.Abs(from.y - to.y);
    }

    public class Path
    {
        public Vector3[] points;
    }

    class PathCell : System.IComparable<PathCell>
    {
        public Vector3Int coordinate;
        public int distanceTo;
        public int distanceLeft; // This is a special heuristic we're using to guess the expected distance to goal
        public PathCell previous;

        public PathCell(Vector3Int coord, int distTo, int distLeft, PathCell prev)
        {
            coordinate = coord;
            distanceTo = distTo;
            distanceLeft = distLeft;
            previous = prev;
        }

        public int CompareTo(PathCell other)
        {
            // Orders by travelled distance plus remaining Manhattan distance, which gives A*
            // order.
            return (distanceTo + distanceLeft) - (other.distanceTo + other.distanceLeft);
        }
    }

    public Path GetPath(Vector3 from, Vector3 to)
    {
        Vector3Int fromCoord = tilemap.WorldToCell(from);
        Vector3Int toCoord = tilemap.WorldToCell(to);
        // BoundsInt max is exclusive, so endpoints are pulled back to the last valid cell; this
        // makes the Contains check true unless the bounds are empty.
        toCoord.Clamp(tilemap.cellBounds.min, tilemap.cellBounds.max - Vector3Int.one);
        fromCoord.Clamp(tilemap.cellBounds.min, tilemap.cellBounds.max - Vector3Int.one);

        if (!tilemap.cellBounds.Contains(fromCoord) || !tilemap.cellBounds.Contains(toCoord))
        {
            return null;
        }
        if (tilemap.HasTile(toCoord))
        {
            // Can't reach a destination that's inside a tile -- Should never hit this case if we're checking the tile first, but just here as a guard.
            return null; 
        }

        List<PathCell> cellQueue = new List<PathCell>();

        int estDistLeft = GetGridDistance(fromCoord, toCoord);
        PathCell firstCell = new PathCell(fromCoord, 0, estDistLeft, null);
        cellQueue.Add(firstCell);

        PathCell pathToDest = null;

        BoundsInt bounds = tilemap.cellBounds;
        // Best known step count for each cell, where int.MaxValue means not reached yet; it is
        // sized to match GetTileIndex.
        int[] distanceChecked = new int[(bounds.xMax - bounds.xMin + 1) * (bounds.yMax - bounds.yMin + 1)];
        for (int i = 0; i < distanceChecked.Length; i++)
        {
            distanceChecked[i] = int.MaxValue;
        }

        distanceChecked[GetTileIndex(fromCoord.x, fromCoord.y)] = 0;

        while (cellQueue.Count > 0)
        {
            PathCell cell = cellQueue[0];
            // A cell with no remaining grid distance is the goal; the check runs when the cell is
            // taken off the queue, so the first goal cell taken is the result.
            if (cell.distanceLeft == 0)
            {
                // We found the destination
                pathToDest = cell;
                break;
            }
            cellQueue.RemoveAt(0);

            Vector3Int leftCell = cell.coordinate + Vector3Int.left;
            Vector3Int rightCell = cell.coordinate + Vector3Int.right;
            Vector3Int upCell = cell.coordinate + Vector3Int.up;
            Vector3Int downCell = cell.coordinate + Vector3Int.down;

            Vector3Int[] neighbors = { leftCell, rightCell, upCell, downCell };
            foreach (Vector3Int neighbor in neighbors)
            {
                bool outOfBounds = !tilemap.cellBounds.Contains(neighbor);
                if (outOfBounds)
                {
                    // We've moved out of the map. Ignore it.
                    continue;
                }

                int neighborIndex = GetTileIndex(neighbor.x, neighbor.y);

                bool hasTile = tilemap.HasTile(neighbor);

                // A neighbour is queued only if it is an empty cell and this route to it is
                // shorter than any seen so far.
                if (!hasTile && cell.distanceTo + 1 < distanceChecked[neighborIndex])
                {
                    distanceChecked[neighborIndex] = cell.distanceTo + 1;
                    if (cell.previous == null || neighbor != cell.previous.coordinate)
                    {
                        // Don't cross back over the same exact cell we just did, infinite loop will result otherwise.
                        PathCell child = new PathCell(neighbor, cell.distanceTo + 1, GetGridDistance(neighbor, toCoord), cell);
                        cellQueue.Add(child);
                    }
                }
            }

            // sort by distance left + distance travelled
            cellQueue.Sort();
        }


        // At this point, we either found a route, or we didn't.
        if (pathToDest == null)
        {
            // couldn't find a path
            return null;
        }
        List<Vector3> reversePath = new List<Vector3>();
        // The start cell is left out, so a path to the same cell has zero points, and points run
        // from the first step to the goal.
        for (PathCell cell = pathToDest; cell.previous != null; cell = cell.previous)
        {
            // CellToWorld gives the cell corner; adding half a cell height moves the waypoint up
            // to the cell's mid height.
            reversePath.Insert(0, tilemap.CellToWorld(cell.coordinate) + Vector3.up * tilemap.cellSize.y * 0.5f);
        }
        
        Path path = new Path();
        path.points = reversePath.ToArray();
        return path;
    }
}
