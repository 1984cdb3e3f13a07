// Stand-in for Unity's 2D physics (UnityEngine), not Unity itself: box colliders and plain bodies
// with gravity, drag and static ground; an object with no Rigidbody2D is static.
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float drag;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        /// <summary>
        /// Moves the body at once here; Unity moves it during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) => this.position = position;
    }

    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        Vector2 center => (Vector2)transform.position + offset;

        internal Vector2 Closest(Vector2 point) => new Vector2(
            Mathf.Clamp(point.x, center.x - size.x / 2, center.x + size.x / 2),
            Mathf.Clamp(point.y, center.y - size.y / 2, center.y + size.y / 2));

        internal bool Overlaps(Collider2D other) =>
            System.Math.Abs(center.x - other.center.x) < (size.x + other.size.x) / 2 && System.Math.Abs(center.y - other.center.y) < (size.y + other.size.y) / 2;

        internal float top => center.y + size.y / 2;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => (layerMask >> c.gameObject.layer & 1) == 1 && Vector2.Distance(point, c.Closest(point)) <= radius);

        // Gravity, drag and move; a falling body that overlaps a static box lands on top of it.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            Collider2D[] boxes = Object.FindObjectsOfType<Collider2D>();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity = (body.velocity + gravity * (body.gravityScale * dt)) * (1 / (1 + body.drag * dt));
                body.position += body.velocity * dt;
                Collider2D box = body.GetComponent<Collider2D>();
                // Only bodiless boxes stop a body, and only from above. Unity resolves contacts
                // between all colliders.
                Collider2D ground = boxes.FirstOrDefault(c => c.GetComponent<Rigidbody2D>() == null && c.Overlaps(box));
                if (ground && body.velocity.y <= 0)
                {
                    body.position = new Vector2(body.position.x, ground.top + box.size.y / 2 - box.offset.y);
                    body.velocity = new Vector2(body.velocity.x, 0);
                }
            }
        }
    }
}
