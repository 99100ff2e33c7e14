/*
 * Lets the boss fly: the hole check does nothing, and MoveToward aims velocity straight at a
 * point, vertical offset included.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class Boss2Movement : EnemyMovement
    {
        protected override void RayCastHoleCheck()
        {
        }

        public override void MoveToward(Vector3 position)
        {
            var dir = position - trans.position;
            rigid2D.velocity = dir.normalized * currentSpeed;
        }
    }
}
