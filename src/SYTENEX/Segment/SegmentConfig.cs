/*
 * ScriptableObject asset, created from the ScriptableObject/SegmentConfig menu, holding a
 * serialized list of segment object entries. Each entry pairs a SegmentObjectType with a local
 * position that defaults to zero and is read through read-only properties.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Segment
{
    [CreateAssetMenu(menuName = "ScriptableObject/SegmentConfig")]
    public class SegmentConfig : ScriptableObject
    {
        [SerializeField]
        private List<SegmentObjectConfig> segmentObjects = new List<SegmentObjectConfig>();
    }

    [System.Serializable]
    public class SegmentObjectConfig
    {
        [SerializeField]
        private SegmentObjectType objectType;
        [SerializeField]
        private Vector3 localPosition = Vector3.zero;

        public SegmentObjectType ObjectType
        {
            get
            {
                return this.objectType;
            }
        }

        public Vector3 LocalPosition
        {
            get
            {
                return this.localPosition;
            }
        }
    }
}
