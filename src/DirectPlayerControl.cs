/*
 * Moves the player's Rigidbody2D from axis input each physics step and sets isMoving, which the
 * camera and animation scripts read.
 */
using UnityEngine;

public class DirectPlayerControl : MonoBehaviour
{
    public float speed = 2.5f;
    Rigidbody2D rb2d;
    public bool isMoving;

    void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        // Vertical input is halved, so upward movement is slower than sideways movement.
        Vector3 delta = new Vector3(Input.GetAxis("Horizontal"), 0.5f * Input.GetAxis("Vertical"), 0) * speed * Time.fixedDeltaTime;
        rb2d.MovePosition(transform.position + delta);
        isMoving = delta.sqrMagnitude > 0;
    }
}
