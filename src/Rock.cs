using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class Rock : MonoBehaviour
{
    Tilemap tilemap;
    public List<TileBase> rockTiles; // tiles that can be destroyed by the player

    public float destructionRate = 1; // amount of health lost due to drilling

    Dictionary<Vector3Int, float> rockHealth = new Dictionary<Vector3Int, float>();

    public Transform destroyedPrefab;
    public Transform drillEffect;

    bool isDrilling = false;

    public static bool rocksBroken = false;

    void Awake()
    {
        tilemap = GetComponent<Tilemap>();
    }

    public bool IsRock(Vector3Int tilePos)
    {
        // Only tiles listed in rockTiles can be drilled; other tiles block movement but never take
        // damage.
        return tilemap.HasTile(tilePos) && rockTiles.Contains(tilemap.GetTile(tilePos));
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (!collision.gameObject.CompareTag("Player"))
        {
            return;
        }

        foreach (ContactPoint2D contact in collision.contacts)
        {
            Vector3 contactPoint = contact.point;
            // WorldToCell uses z, so it is zeroed to land on the tilemap's own plane.
            contactPoint.z = 0; // this seems to have a z value for some reason...
            Vector3Int onRockTile = tilemap.WorldToCell(contactPoint);

            if (!IsRock(onRockTile))
            {
                // The object is touching a rock collider, but not the rock tiles we can destroy.
                // This is most likely because the tile we are on overlaps together with the next tile.
                // It could be in an L shape or just a single tile overlapping.

                // Since we've already failed the immediate tile check, we'll assume it's not a single tile overlapping.
                // Sample to the left, right, up, and down of the original emplacement to figure out what we're stuck on.
                float checkDist = 0.02f;
                // Probes step 0.02 units along the sign of each normal axis to reach a
                // neighbouring cell when the contact sits on a cell boundary.
                Vector3 rightPoint = contactPoint + Vector3.right * checkDist * Mathf.Sign(contact.normal.x);
                Vector3 upPoint = contactPoint + Vector3.up * checkDist * Mathf.Sign(contact.normal.y);
                // This probe follows the full normal direction, scaled per axis rather than by
                // sign.
                Vector3 normalPoint = contactPoint + Vector3.right * checkDist * contact.normal.x + Vector3.up * checkDist * contact.normal.y;

                onRockTile = tilemap.WorldToCell(normalPoint);
                if (!IsRock(onRockTile))
                {
                    onRockTile = tilemap.WorldToCell(rightPoint);
                    if (!IsRock(onRockTile))
                    {
                        onRockTile = tilemap.WorldToCell(upPoint);
                        if (!IsRock(onRockTile))
                        {
                            // As a last resort, the four direct neighbours of the normal-probe
                            // cell are tried in the order right, left, up, down.
                            onRockTile = tilemap.WorldToCell(normalPoint);
                            if (IsRock(onRockTile + Vector3Int.right))
                            {
                                onRockTile += Vector3Int.right;
                            }
                            else if (IsRock(onRockTile + Vector3Int.left))
                            {
                                onRockTile += Vector3Int.left;
                            }
                            else if (IsRock(onRockTile + Vector3Int.up))
                            {
                                onRockTile += Vector3Int.up;
                            }
                            else if (IsRock(onRockTile + Vector3Int.down))
                            {
                                onRockTile += Vector3Int.down;
                            }
                            else
                            {
                                Debug.Log("Fuck, I can't find the tile we collided with!");
                            }
                        }
                    }
                }
            }

            if (IsRock(onRockTile))
            {
                if (!rockHealth.ContainsKey(onRockTile))
                {
                    // Each rock starts at health 1 on first contact; with destructionRate 1 it
                    // breaks after about one second of steady contact.
                    rockHealth.Add(onRockTile, 1f);
                }

                float health = rockHealth[onRockTile];
                
                // Uses the fixed timestep because contact callbacks run with the physics step.
                health -= destructionRate * Time.fixedDeltaTime;
                

                if (health <= 0)
                {
                    rockHealth.Remove(onRockTile);
                    tilemap.SetTile(onRockTile, null);

                    Instantiate(destroyedPrefab, tilemap.CellToWorld(onRockTile), Quaternion.identity);

                    isDrilling = false;

                    // Signals blocked followers to look for food again; a single follower clears
                    // this flag for everyone.
                    rocksBroken = true;
                }
                else
                {
                    rockHealth[onRockTile] = health;

                    drillEffect.transform.position = contact.point + Vector2.up * 0.4f;
                    drillEffect.transform.rotation = Quaternion.FromToRotation(Vector3.up, -contact.normal);

                    isDrilling = true;
                }
                // Only one rock tile is drilled per contact callback, even with several contacts.
                break;
            }
        }
    }

    void FixedUpdate()
    {
        // isDrilling is set during collision callbacks and cleared here, so the effect shows only
        // for steps with drilling contact and hides one step after contact ends.
        if (isDrilling)
        {
            drillEffect.gameObject.SetActive(true);
            isDrilling = false;
        }
        else
        {
            drillEffect.gameObject.SetActive(false);
        }
    }
}
