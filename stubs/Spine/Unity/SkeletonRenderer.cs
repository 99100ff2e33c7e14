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

        public virtual void Initialize(bool overwrite)
        {
            Build(skeletonDataAsset, overwrite, ref skeleton, ref valid);
        }

        // Rebuilds when overwrite is true, when nothing is built yet, or when the first build had
        // no asset and one is set now; true when it rebuilt. Shared with SkeletonGraphic.
        internal static bool Build(SkeletonDataAsset asset, bool overwrite, ref Skeleton skeleton, ref bool valid)
        {
            if (!overwrite && skeleton != null && (valid || asset == null))
            {
                return false;
            }
            valid = asset != null;
            skeleton = new Skeleton(valid ? asset.GetSkeletonData(false) : new SkeletonData());
            return true;
        }

        // A new state for the skeleton: the asset's own state data when built from it.
        internal static AnimationState NewState(SkeletonDataAsset asset, bool valid, Skeleton skeleton)
        {
            return new AnimationState(valid ? asset.GetAnimationStateData() : new AnimationStateData(skeleton.Data));
        }
    }
}
