// Stand-in for UnityEngine's RaycastHit2D (engine not available here): the result of Physics2D.Raycast, true when something was hit.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        private readonly Collider2D hitCollider;

        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
        {
            hitCollider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider2D collider { get { return hitCollider; } }

        public Vector2 point { get; set; }

        public Vector2 normal { get; set; }

        public float distance { get; set; }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.hitCollider != null;
        }
    }
}
