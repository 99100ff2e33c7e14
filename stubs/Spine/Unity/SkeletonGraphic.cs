// Stand-in for spine-unity's SkeletonGraphic (runtime not available here): the UI skeleton; owns an AnimationState that its Update advances by Time.deltaTime * timeScale.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic, ISkeletonComponent, IAnimationStateComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;

        private Skeleton skeleton;
        private AnimationState state;
        private bool valid;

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

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        private void Awake()
        {
            Initialize(false);
        }

        // Same rules as SkeletonRenderer.Initialize; a rebuild replaces the AnimationState.
        public void Initialize(bool overwrite)
        {
            if (SkeletonRenderer.Build(skeletonDataAsset, overwrite, ref skeleton, ref valid))
            {
                state = SkeletonRenderer.NewState(skeletonDataAsset, valid, skeleton);
            }
        }

        private void Update()
        {
            AnimationState.Update(Time.deltaTime * timeScale);
        }
    }
}
