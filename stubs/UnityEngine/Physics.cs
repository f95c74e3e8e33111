// Stand-in for the Unity engine's colliders and 2D rigid body. There is no physics simulation here:
// the components keep their state, and no collision or trigger message is ever sent.

namespace UnityEngine
{
    // Bounds of its shape: none here, so a point at its position.
    public class Collider : Component
    {
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Rigidbody2D : Component
    {
    }
}
