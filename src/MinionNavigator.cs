/*
 * Moves a 2D rigidbody along waypoints from Pathfinder during physics steps. SetDestination swaps
 * in a new route and resets the index and stuck timer. FixedUpdate heads for points[pathIndex] and
 * advances when the waypoint is within reach or after a second without progress. Stop only clears
 * the flag and keeps the path.
 */
using UnityEngine;

public class MinionNavigator : MonoBehaviour
{
    public float speed = 10f;
    public Vector3 destination;
    public bool headedToDestination;
    public Pathfinder.Path pathToDestination;
    public int pathIndex;
    public float timeSinceLastStep;

    private Vector3 lastStepPos;

    Rigidbody2D rb2d;
    void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
        lastStepPos = transform.position;
    }

    public void SetDestination(Vector3 newDestination)
    {
        Pathfinder.Path newPath = Pathfinder.Instance.GetPath(transform.position, newDestination);
        // A null path leaves the current route and destination unchanged; a path with no points
        // (the minion's own cell) leaves it arrived.
        if (newPath != null)
        {
            pathToDestination = newPath;
            headedToDestination = newPath.points.Length > 0;
            destination = newDestination;
            pathIndex = 0;
            timeSinceLastStep = 0;
            lastStepPos = transform.position;
        }
    }

    public void Stop()
    {
        headedToDestination = false;
    }

    void FixedUpdate()
    {
        if (headedToDestination)
        {
            // pathIndex stays in range because the flag is only set for a nonempty path and is
            // cleared once the index passes the last point.
            Vector3 nextStepPos = pathToDestination.points[pathIndex];
            float moveDist = speed * Time.deltaTime;

            Vector3 newPos = Vector3.MoveTowards(transform.position, nextStepPos, moveDist);

            // With speed 10 and a 0.02 s step, moveDist is 0.2, so a clipped move under 0.18 means
            // the waypoint is within reach.
            if (Vector3.Distance(newPos, transform.position) < moveDist * 0.9f || timeSinceLastStep > 1)
            {
                pathIndex += 1;
                timeSinceLastStep = 0;

                if (pathIndex >= pathToDestination.points.Length)
                {
                    headedToDestination = false;
                }
            }

            rb2d.MovePosition(newPos);
        }

        // The stuck timer also resets after 0.1 units of movement.
        if (Vector3.Distance(transform.position, lastStepPos) > .1f)
        {
            timeSinceLastStep = 0;
            lastStepPos = transform.position;
        }

        timeSinceLastStep += Time.fixedDeltaTime;
    }
}
