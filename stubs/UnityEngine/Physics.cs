// Stand-in for Unity's engine (UnityEngine): 2D physics bodies and colliders that hold their values
// (no solver), Physics2D queries over the active colliders, Animator, renderers and Gizmos that
// draw nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public sealed class Rigidbody2D : Component {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float inertia;
        public bool isKinematic;

        public void AddForce(Vector2 force) {
            if (!isKinematic) velocity += force * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component { }

    public class Collider2D : Behaviour {
        public bool isTrigger;
    }

    public sealed class BoxCollider2D : Collider2D {
        public Vector2 size = Vector2.one;
    }
    public sealed class EdgeCollider2D : Collider2D { }
    public sealed class PolygonCollider2D : Collider2D { }

    public struct RaycastHit2D {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D {
        /// <summary>
        /// Measures only the distance from each collider's transform position to point, ignoring
        /// shape and size. Unity tests overlap against the collider geometry.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => Vector2.Distance(c.transform.position, point) <= radius).ToArray();
    }

    public class Animator : Behaviour {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Renderer : Component {
        public int sortingLayerID;
        public int sortingOrder;
    }

    public sealed class SpriteRenderer : Renderer {
        public Color color = Color.white;
    }

    public sealed class MeshRenderer : Renderer { }

    public static class Gizmos {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
