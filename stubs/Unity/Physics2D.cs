// Stand-in for Unity's 2D physics (not Unity's code): bodies move by their velocity each step;
// overlapping boxes send the collision and trigger messages (see Engine.PhysicsStep), unless
// their layers ignore each other. The only collision response: a body is stopped at a solid
// collider that has no body.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        internal static readonly HashSet<(int, int)> s_IgnoredLayers = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            s_IgnoredLayers.Add((layer1, layer2));
            s_IgnoredLayers.Add((layer2, layer1));
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Mathf.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Mathf.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }

    public class Collision2D
    {
        private readonly Collider2D m_Other;
        public Collision2D(Collider2D other) { m_Other = other; }
        public GameObject gameObject { get { return m_Other.gameObject; } }
    }
}
