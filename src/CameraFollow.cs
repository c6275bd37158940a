/*
 * After a six-second intro, pulls the camera toward the player until it sits about followRadius
 * away, moving faster while the player is moving.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public float followRadius = 1f;
    public DirectPlayerControl target;
    public Animation cutsceneAnimation;
    private float timeSinceStart = 0f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timeSinceStart += Time.deltaTime;
        if (timeSinceStart < 6f)
        {
            return;
        }
        // The cast to Vector2 drops z, so the distance is measured in the plane only.
        Vector2 displacement = target.transform.position - transform.position;
        if (displacement.magnitude > followRadius)
        {
            // The target point lies on the line to the player, followRadius short of it: with
            // radius 1 and the player 3 units right, it is 2 units right.
            Vector3 targetPos = target.transform.position - ((Vector3) displacement.normalized * followRadius);
            // Keeps the camera's own depth so the view does not move onto the sprite plane.
            targetPos.z = transform.position.z;
            if (target.isMoving)
            {
                transform.position = Vector3.Lerp(transform.position, targetPos, 0.1f);
            }
            else
            {
                transform.position = Vector3.Lerp(transform.position, targetPos, 0.01f);
            }
        }
    }
}
