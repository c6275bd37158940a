/*
 * Hides the bar at full health and otherwise scales its width by the parent's Needs health, so
 * health 0.4 gives an x-scale of 0.4.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    Needs needs;
    SpriteRenderer sprite;

    void Awake()
    {
        needs = GetComponentInParent<Needs>();
        sprite = GetComponentInChildren<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (needs.health >= 1)
        {
            sprite.enabled = false;
        }
        else
        {
            sprite.enabled = true;
            transform.localScale = new Vector3(needs.health, 1, 1);
        }
    }
}
