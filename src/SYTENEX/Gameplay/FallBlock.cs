/*
 * A 2D block that stays kinematic until something enters its trigger, then switches to physics 0.3
 * seconds later so it falls, and is disabled by a delayed invoke 5 seconds after that. Player
 * revival cancels pending invokes, restores the start position and kinematic state, and
 * reactivates the block so it can fall again.
 */
using UnityEngine;
using SYTENEX.Segment;
namespace SYTENEX.Gameplay
{
    public class FallBlock : MonoBehaviour,ISegmentObject
    {
        [SerializeField]
        Rigidbody2D rigid2D;
        private Vector3 originPos;
        /// <summary>
        /// Set on the first trigger entry so later contacts don't queue more falls; cleared only on
        /// revival.
        /// </summary>
        bool isFalling;
        string startFalling = "StartFalling";


        void Start()
        {
            originPos = transform.position;
            GameplayController.onPlayerRevival += GameplayControllerOnOnPlayerRevival;
            rigid2D.isKinematic = true;
        }

        void OnDestroy()
        {
            GameplayController.onPlayerRevival -= GameplayControllerOnOnPlayerRevival;
        }

        void GameplayControllerOnOnPlayerRevival(int checkPointIndex)
        {
            // Cancels any pending fall or disable so the block stays put and visible after
            // revival.
            CancelInvoke();
            rigid2D.velocity = Vector2.zero;
            transform.position = originPos;
            rigid2D.isKinematic = true;
            isFalling = false;
            gameObject.SetActive(true);
        }

        public SegmentObjectType Type
        {
            get { return default(SegmentObjectType); }
        }

        public void OnActive()
        {
        }

        public void OnImpact()
        {
        }

        public void Spawn()
        {
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            if(isFalling)
                return;

            isFalling = true;
            // Invoke finds the method by this string, so renaming StartFalling breaks the call
            // without a compile error.
            Invoke(startFalling,0.3f);
        }

        void StartFalling()
        {
            
            rigid2D.isKinematic = false;
            Invoke(GameStatic.disableObject,5f);
        }

        void DisableObject()
        {
            gameObject.SetActive(false);
        }
    }
}
