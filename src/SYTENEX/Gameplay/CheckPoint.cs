using SYTENEX.Segment;
using UnityEngine;

namespace SYTENEX.Gameplay
{
    /// <summary>
    /// Revival point of a level. It registers with GameplayController under its index on Awake, so
    /// indices must run 0..n-1. Reaching one with a higher index than the current makes it the
    /// revival point; reaching the highest index wins the mission.
    /// </summary>
    public class CheckPoint : SegmentObject
    {
        [SerializeField] private int index;

        /// <summary>
        /// Passed on with a win for the hero's victory walk: 1 right, -1 left (Direction values).
        /// </summary>
        [SerializeField] private int direction = 1;

        [SerializeField] private ParticleSystem fxActive;

        public int Index => index;

        private void Awake()
        {
            GameplayController.RegistCheckPoint(this);
        }

        /// <summary>
        /// Any collider entering reaches it; no filter is applied here.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D col)
        {
            OnImpact();
        }

        /// <summary>
        /// Going back to a lower checkpoint leaves the revival point where it is.
        /// </summary>
        public override void OnImpact()
        {
            if (index > GameplayController.CheckPointIndex)
            {
                GameplayController.SetCheckPoint(index, direction);
                ActiveFx();
            }
        }

        public void ActiveFx()
        {
            fxActive.Play();
        }
    }
}
