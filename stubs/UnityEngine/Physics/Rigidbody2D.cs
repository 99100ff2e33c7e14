// Stand-in for UnityEngine's Rigidbody2D (engine not available here): moves its transform by velocity (plus gravity unless kinematic) each frame and stops against static boxes.
using System;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        // Contacts closer than this count as touching, so rounding cannot sink a body into the ground.
        private const float Skin = 1e-4f;

        public Vector2 velocity { get; set; }

        public float gravityScale { get; set; } = 1f;

        public bool isKinematic { get; set; }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        // A force acting for one fixed step on a mass of 1; ignored by a kinematic body.
        public void AddForce(Vector2 force)
        {
            if (!isKinematic)
            {
                velocity += force * Time.fixedDeltaTime;
            }
        }

        private void FixedUpdate()
        {
            float dt = Time.deltaTime;
            if (dt <= 0f)
            {
                return;
            }
            if (isKinematic)
            {
                position += velocity * dt;
                return;
            }
            velocity += Physics2D.gravity * gravityScale * dt;
            Vector2 move = velocity * dt;
            BoxCollider2D body = GetComponent<BoxCollider2D>();
            Vector2 min, max;
            if (body != null && body.IsLive && !body.isTrigger && body.GetWorldBox(out min, out max))
            {
                Vector2 v = velocity;
                for (int axis = 1; axis >= 0; axis--)
                {
                    float clamped = ClampMove(body, min, max, axis, move[axis]);
                    if (clamped != move[axis])
                    {
                        move[axis] = clamped;
                        v[axis] = 0f;
                    }
                    min[axis] += move[axis];
                    max[axis] += move[axis];
                }
                velocity = v;
            }
            position += move;
        }

        // Shortens a move along one axis so the box stops at the first static solid box in its way.
        private static float ClampMove(BoxCollider2D body, Vector2 min, Vector2 max, int axis, float delta)
        {
            if (delta == 0f)
            {
                return 0f;
            }
            int other = 1 - axis;
            foreach (Collider2D col in Object.FindObjectsOfType<Collider2D>())
            {
                Vector2 oMin, oMax;
                if (col == body || !(col is BoxCollider2D) || !col.IsLive || col.isTrigger
                    || col.GetComponentInParent<Rigidbody2D>() != null || !col.GetWorldBox(out oMin, out oMax))
                {
                    continue;
                }
                if (max[other] <= oMin[other] + Skin || min[other] >= oMax[other] - Skin)
                {
                    continue;
                }
                if (delta < 0f && min[axis] >= oMax[axis] - Skin)
                {
                    delta = Math.Max(delta, oMax[axis] - min[axis]);
                }
                else if (delta > 0f && max[axis] <= oMin[axis] + Skin)
                {
                    delta = Math.Min(delta, oMin[axis] - max[axis]);
                }
            }
            return delta;
        }
    }
}
