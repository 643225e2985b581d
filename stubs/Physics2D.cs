// Stand-in for the Unity engine's 2D physics, plain: a Rigidbody2D's velocity moves its object each fixed
// step (no gravity, no collision response), and overlapping boxes where one is a trigger send the trigger
// messages (Host.Physics).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        internal virtual Vector2 Size => Vector2.zero;

        internal bool Overlaps(Collider2D other)
        {
            Vector2 a = (Vector2)transform.position + offset, b = (Vector2)other.transform.position + other.offset;
            return System.Math.Abs(a.x - b.x) * 2 < Size.x + other.Size.x && System.Math.Abs(a.y - b.y) * 2 < Size.y + other.Size.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Size => size;
    }
}
