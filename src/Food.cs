/*
 * Keeps a static list of all Food, filled in Awake and emptied in OnDestroy, and returns the
 * unreserved food with the shortest path from a point. A Manhattan-distance check skips any
 * candidate that is already no closer than the best path length, before Pathfinder is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class Food : MonoBehaviour
{
    public bool reserved;

    static List<Food> AllFood;

    void Awake()
    {
        if (AllFood == null)
        {
            AllFood = new List<Food>();
        }
        AllFood.Add(this);
    }

    void OnDestroy()
    {
        AllFood.Remove(this);
    }

    public static Food FindClosestFood(Vector3 pos)
    {
        Food closestFood = null;
        float dist = float.MaxValue;
        foreach (Food food in AllFood)
        {
            // If the food is reserved, it can't be considered
            if (food.reserved) { continue; }
            // First, a quick estimate for distance
            if (Mathf.Abs(pos.x - food.transform.position.x) + Mathf.Abs(pos.y - food.transform.position.y) >= dist) { continue; }

            // Now get the path
            Pathfinder.Path path = Pathfinder.Instance.GetPath(pos, food.transform.position);
            if (path != null)
            {
                // Length counts path points, and the start cell is not among them.
                float pathDist = path.points.Length;

                if (closestFood == null || pathDist < dist)
                {
                    closestFood = food;
                    dist = pathDist;
                }
            }
        }
        // Null when every food is reserved or unreachable, and Needs then waits for rocks.
        return closestFood;
    }
}
