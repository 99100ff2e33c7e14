// Stand-in for spine-unity's SkeletonRenderer (runtime not available here): builds the skeleton from its SkeletonDataAsset; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour, ISkeletonComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        [System.NonSerialized]
        public Skeleton skeleton;

        // True once built from an asset; without one an empty skeleton stands in until an asset is set.
        protected bool valid;

        public SkeletonDataAsset SkeletonDataAsset
        {
            get { return skeletonDataAsset; }
        }

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        protected virtual void Awake()
        {
            Initialize(false);
        }

        // Rebuilds when overwrite is true, when nothing is built yet, or when the first build had
        // no asset and one is set now.
        public virtual void Initialize(bool overwrite)
        {
            if (!overwrite && skeleton != null && (valid || skeletonDataAsset == null))
            {
                return;
            }
            valid = skeletonDataAsset != null;
            skeleton = new Skeleton(valid ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData());
        }
    }
}
