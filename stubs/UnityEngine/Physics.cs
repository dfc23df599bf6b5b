// A plain stand-in for the Unity engine: rigid bodies, box colliders and plain box physics.
namespace UnityEngine
{
    public enum CollisionDetectionMode2D
    {
        Discrete, Continuous
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public CollisionDetectionMode2D collisionDetectionMode;
        internal List<BoxCollider2D> touching = new List<BoxCollider2D>();
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        // How far apart the two boxes are on each axis; below zero where they overlap.
        internal Vector2 Gap(BoxCollider2D other)
        {
            Vector2 d = Center - other.Center;
            return new Vector2(Math.Abs(d.x) - (size.x + other.size.x) / 2, Math.Abs(d.y) - (size.y + other.size.y) / 2);
        }

        internal bool Touches(BoxCollider2D other)
        {
            Vector2 gap = Gap(other);
            return gap.x <= Physics2D.Touch && gap.y <= Physics2D.Touch;
        }

        internal Vector2 Center => (Vector2)transform.position + offset;
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f;
        internal const float Touch = 0.0001f;

        public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask layerMask)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        // The box colliders on the mask's layers that the circle touches.
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, LayerMask layerMask)
        {
            return Engine.All<BoxCollider2D>().Where(box =>
            {
                Vector2 d = point - box.Center;
                float x = Math.Max(Math.Abs(d.x) - box.size.x / 2, 0), y = Math.Max(Math.Abs(d.y) - box.size.y / 2, 0);
                return (layerMask.value & 1 << box.gameObject.layer) != 0 && x * x + y * y <= radius * radius;
            }).ToArray();
        }

        // Gravity, then each body moves by its velocity, one axis at a time, out of the solid boxes that have no body; then its triggers.
        internal static void Step()
        {
            List<BoxCollider2D> boxes = Engine.All<BoxCollider2D>();
            foreach (Rigidbody2D body in Engine.All<Rigidbody2D>())
            {
                BoxCollider2D box = body.GetComponent<BoxCollider2D>();
                body.velocity.y += Gravity * body.gravityScale * Time.fixedDeltaTime;
                Move(body, box, boxes, false);
                Move(body, box, boxes, true);
                List<BoxCollider2D> touching = boxes.Where(t => t.isTrigger && t.gameObject != body.gameObject && box.Touches(t)).ToList();
                foreach (BoxCollider2D trigger in touching)
                {
                    // Only enter and stay are sent; a trigger the body has left gets no
                    // OnTriggerExit2D here, though Unity would send one.
                    string message = body.touching.Contains(trigger) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    body.gameObject.Send(message, trigger);
                }
                body.touching = touching;
            }
        }

        static void Move(Rigidbody2D body, BoxCollider2D box, List<BoxCollider2D> boxes, bool vertical)
        {
            Transform transform = body.transform;
            Vector3 p = transform.position;
            if (vertical)
            {
                p.y += body.velocity.y * Time.fixedDeltaTime;
            }
            else
            {
                p.x += body.velocity.x * Time.fixedDeltaTime;
            }
            transform.position = p;
            foreach (BoxCollider2D solid in boxes)
            {
                Vector2 gap = box.Gap(solid), d = box.Center - solid.Center;
                // Boxes that carry a body are skipped, so bodies pass through one another here,
                // whereas Unity's dynamic bodies collide.
                if (solid.isTrigger || solid.GetComponent<Rigidbody2D>() || gap.x >= -Touch || gap.y >= -Touch)
                {
                    continue;
                }
                p = transform.position;
                if (vertical)
                {
                    p.y -= gap.y * Math.Sign(d.y);
                    body.velocity.y = 0;
                }
                else
                {
                    p.x -= gap.x * Math.Sign(d.x);
                    body.velocity.x = 0;
                }
                transform.position = p;
            }
        }
    }
}
