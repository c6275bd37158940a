/*
 * Flips the child sprite to face horizontal movement, comparing the current position with the one
 * stored at the last flip.
 */
using UnityEngine;

public class FaceMovementDir : MonoBehaviour
{

    SpriteRenderer sprite;
    Rigidbody2D rb2d;
    Vector3 position;

    public bool invert;

    void Awake()
    {
        sprite = GetComponentInChildren<SpriteRenderer>();
        rb2d = GetComponent<Rigidbody2D>();
        position = transform.position;
    }

    void Update()
    {
        Vector3 delta = transform.position - position;
        // Small moves add up until the object is more than 0.1 units from the stored position,
        // which keeps jitter from flipping the sprite.
        if (delta.x < -0.1f)
        {
            sprite.flipX = !invert;
            position = transform.position;
        }
        if (delta.x > 0.1f)
        {
            sprite.flipX = invert;
            position = transform.position;
        }
    }
}
