/*
 * Holds a loop of waypoint positions read from serialized transforms, and moves the rigidbody in a
 * straight line toward a given point at the current speed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class MosquitoMovement : EnemyMovement
    {
        [SerializeField] Transform[] transMoveDest;
        private List<Vector3> moveDest = new List<Vector3>();
        /// <summary>
        /// Starts at -1 so the first call returns index 0; with three points the order is 0, 1, 2,
        /// 0. The list must hold at least one point for the modulo.
        /// </summary>
        int moveDestIndex = -1;

        public override void OnAwake(CharacterComponenManager componentManager)
        {
            base.OnAwake(componentManager);
            GetListDest();
            componentManager.AddOnReadyListener(OnCharacterReady);
        }

        private void OnCharacterReady()
        {
            GetListDest();
            MoveWithSpeed(0, 0);
        }

        public override Vector3 GetDestinationMove()
        {
            moveDestIndex = (moveDestIndex + 1) % moveDest.Count;
            return moveDest[moveDestIndex];
        }

        public override void MoveToward(Vector3 position)
        {
            Vector3 dir = position - trans.position;
            rigid2D.velocity = dir.normalized * currentSpeed;
        }

        private void GetListDest()
        {
            moveDest = new List<Vector3>();
            foreach(var trans in transMoveDest)
            {
                moveDest.Add(trans.position);
            }
        }
    }
}
