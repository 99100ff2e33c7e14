/*
 * Ghost skull movement that cycles through a fixed list of patrol points and flies straight at a
 * position. The serialized transforms are read only once, in OnAwake, so moving them later has no
 * effect.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class GhostSkullMovement : EnemyMovement
    {
        [SerializeField]
        private List<Transform> transMoveDest;

        List<Vector3> moveDest = new List<Vector3>();

        int moveDestIndex = -1;

        public override void OnAwake(CharacterComponenManager componentManager)
        {
            base.OnAwake(componentManager);
            foreach(Transform t in transMoveDest)
            {
                moveDest.Add(t.position);
            }
        }

        public override Vector3 GetDestinationMove()
        {
            // The index starts at -1 so the first call returns point 0. With three points, calls
            // return 0, 1, 2, 0 and so on. At least one point is needed, because a count of 0
            // makes the modulo throw.
            moveDestIndex = (moveDestIndex + 1) % moveDest.Count;
            return moveDest[moveDestIndex];
        }

        public override void MoveToward(Vector3 position)
        {
            Vector3 direction = position - trans.position;
            // Velocity points straight at the position, vertical part included, at currentSpeed
            // regardless of distance.
            rigid2D.velocity = direction.normalized * currentSpeed;
        }
    }
}
