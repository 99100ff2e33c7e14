/*
 * Base component for segment objects, implementing ISegmentObject with an inspector-set type and
 * empty virtual OnActive, OnImpact and Spawn hooks for subclasses.
 */
using UnityEngine;

namespace SYTENEX.Segment
{
    public class SegmentObject : MonoBehaviour, ISegmentObject
    {
        [SerializeField]
        protected SegmentObjectType type;

        public virtual SegmentObjectType Type
        {
            get
            {
                return this.type;
            }
        }

        public virtual void OnActive()
        {
        }

        public virtual void OnImpact()
        {
        }

        public virtual void Spawn()
        {
        }
    }

}
