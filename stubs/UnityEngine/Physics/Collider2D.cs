// Stand-in for UnityEngine's Collider2D and BoxCollider2D (engine not available here): axis-aligned boxes that Physics2D queries and Rigidbody2D stops against.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        public bool isTrigger { get; set; }

        // World-space axis-aligned box of the shape; false for a collider without a shape.
        internal virtual bool GetWorldBox(out Vector2 min, out Vector2 max)
        {
            min = Vector2.zero;
            max = Vector2.zero;
            return false;
        }

        // The collider counts for queries and contacts only while it is enabled on an active object.
        internal bool IsLive
        {
            get { return this != null && isActiveAndEnabled; }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        // Position plus the scaled offset; size scaled by the absolute scale; rotation ignored.
        internal override bool GetWorldBox(out Vector2 min, out Vector2 max)
        {
            Vector2 scale = transform.lossyScale;
            Vector2 center = (Vector2)transform.position + Vector2.Scale(offset, scale);
            Vector2 half = new Vector2(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y)) * 0.5f;
            min = center - half;
            max = center + half;
            return true;
        }
    }
}
