// Stand-in for the Unity engine's 2D physics and renderers: bodies keep their velocity, contacts come from the host, bounds are 1x1 boxes scaled by the object's world scale.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        /// <summary>A force over one physics step, on a body of mass 1.</summary>
        public void AddForce(Vector2 force) { velocity = velocity + force * Time.fixedDeltaTime; }
    }

    internal static class Box
    {
        internal static Bounds Of(Component c)
        {
            Vector3 s = c.transform.lossyScale;
            return new Bounds(c.transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Bounds bounds { get { return Box.Of(this); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Bounds bounds { get { return Box.Of(this); } }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>Finds the active collider whose box holds the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            foreach (GameObject go in World.LiveObjects())
            {
                Collider2D c = go.GetComponent<Collider2D>();
                if (c != null && c.enabled && go.activeInHierarchy && c.bounds.Contains(origin))
                    return new RaycastHit2D { collider = c };
            }
            return new RaycastHit2D();
        }
    }
}
