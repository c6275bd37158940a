// A stand-in for the Unity engine, not Unity: a plain 2D physics step with no dynamics. Bodies
// (Rigidbody2D with CircleCollider2D) move where MovePosition asks unless a solid tile is in the
// way, and touching colliders get Unity's collision and trigger messages.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        internal Vector2? move;

        public void MovePosition(Vector2 position) => move = position;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        static bool Ignored(Component a, Component b) => ignored.Contains((a.gameObject.layer, b.gameObject.layer));

        internal static void Step()
        {
            var now = new HashSet<(GameObject, GameObject)>();
            List<Component> live = Engine.Live();
            List<Tilemap> solids = live.OfType<TilemapCollider2D>().Select(c => c.GetComponent<Tilemap>()).ToList();
            foreach (Rigidbody2D body in live.OfType<Rigidbody2D>().Where(b => b.move != null))
            {
                Vector3 from = body.transform.position;
                Vector3 to = new Vector3(body.move.Value.x, body.move.Value.y, from.z);
                body.move = null;
                CircleCollider2D circle = body.GetComponent<CircleCollider2D>();
                List<Tilemap> maps = circle ? solids.Where(m => !Ignored(body, m)).ToList() : new List<Tilemap>();
                var hits = maps.Select(m => (map: m, contacts: NewHits(m, from, to, circle.radius))).Where(h => h.contacts.Length > 0).ToList();
                if (hits.Count > 0)
                {
                    // Refused: the x part alone, then the y part alone.
                    Vector3 alongX = new Vector3(to.x, from.y, from.z);
                    Vector3 alongY = new Vector3(from.x, to.y, from.z);
                    to = maps.All(m => NewHits(m, from, alongX, circle.radius).Length == 0) ? alongX
                        : maps.All(m => NewHits(m, from, alongY, circle.radius).Length == 0) ? alongY : from;
                }
                body.transform.position = to;
                hits.ForEach(h => Touch(body.gameObject, h.map.gameObject, h.contacts, now));
            }
            List<CircleCollider2D> circles = live.OfType<CircleCollider2D>().ToList();
            for (int i = 0; i < circles.Count; i++)
            {
                for (int j = i + 1; j < circles.Count; j++)
                {
                    CircleCollider2D a = circles[i], b = circles[j];
                    Vector3 between = b.transform.position - a.transform.position;
                    between.z = 0;
                    if (a.gameObject == b.gameObject || Ignored(a, b) || (!a.GetComponent<Rigidbody2D>() && !b.GetComponent<Rigidbody2D>())
                        || between.magnitude >= a.radius + b.radius)
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        // Only OnTriggerEnter2D is sent here. Unity also sends OnTriggerStay2D on
                        // each step and OnTriggerExit2D when the colliders part.
                        if (now.Add((a.gameObject, b.gameObject)) && !touching.Contains((a.gameObject, b.gameObject)))
                        {
                            Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                            Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                        }
                        continue;
                    }
                    // Overlapping solid circles get collision messages here, but neither one is
                    // pushed apart, and no OnCollisionExit2D follows when they part. Unity
                    // separates default dynamic bodies and sends Exit.
                    Vector2 normal = between.normalized;
                    var contact = new ContactPoint2D { point = a.transform.position + (Vector3)normal * a.radius, normal = normal };
                    Touch(a.gameObject, b.gameObject, new[] { contact }, now);
                }
            }
            touching = now;
        }

        // Enter on the first step of a contact, Stay on each step after it, to both objects.
        static void Touch(GameObject a, GameObject b, ContactPoint2D[] contacts, HashSet<(GameObject, GameObject)> now)
        {
            now.Add((a, b));
            string message = touching.Contains((a, b)) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
            Engine.Send(a, message, new Collision2D { gameObject = b, contacts = contacts });
            Engine.Send(b, message, new Collision2D { gameObject = a, contacts = contacts });
        }

        // A contact for each tile the circle overlaps at 'to' and did not overlap at 'from'.
        static ContactPoint2D[] NewHits(Tilemap map, Vector3 from, Vector3 to, float radius)
        {
            var contacts = new List<ContactPoint2D>();
            from.z = to.z = 0;
            // One cell more each way, so that rounding at an edge misses no tile.
            Vector3Int low = map.WorldToCell(new Vector3(to.x - radius, to.y - radius, 0));
            Vector3Int high = map.WorldToCell(new Vector3(to.x + radius, to.y + radius, 0));
            for (int x = low.x - 1; x <= high.x + 1; x++)
            {
                for (int y = low.y - 1; y <= high.y + 1; y++)
                {
                    var cell = new Vector3Int(x, y, 0);
                    Vector3 nearest = Nearest(map, cell, to);
                    if (map.HasTile(cell) && (nearest - to).magnitude < radius && (Nearest(map, cell, from) - from).magnitude >= radius)
                    {
                        contacts.Add(new ContactPoint2D { point = nearest, normal = (nearest - to).normalized });
                    }
                }
            }
            return contacts.ToArray();
        }

        static Vector3 Nearest(Tilemap map, Vector3Int cell, Vector3 p)
        {
            Vector3 corner = map.CellToWorld(cell);
            return new Vector3(System.Math.Clamp(p.x, corner.x, corner.x + map.cellSize.x), System.Math.Clamp(p.y, corner.y, corner.y + map.cellSize.y), 0);
        }
    }
}
