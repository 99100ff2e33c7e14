// Stand-in for spine-unity's SkeletonAnimation (runtime not available here): owns an AnimationState that its Update advances by Time.deltaTime * timeScale.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation, IAnimationStateComponent
    {
        public float timeScale = 1f;

        private AnimationState state;

        public event UpdateBonesDelegate UpdateLocal;
        public event UpdateBonesDelegate UpdateWorld;
        public event UpdateBonesDelegate UpdateComplete;

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        // A rebuild replaces the AnimationState: entries and handlers of the old one are dropped.
        public override void Initialize(bool overwrite)
        {
            if (Build(skeletonDataAsset, overwrite, ref skeleton, ref valid) || state == null)
            {
                state = NewState(skeletonDataAsset, valid, skeleton);
            }
        }

        private void Update()
        {
            AnimationState.Update(Time.deltaTime * timeScale);
            if (UpdateLocal != null)
            {
                UpdateLocal(this);
            }
            if (UpdateWorld != null)
            {
                UpdateWorld(this);
            }
            if (UpdateComplete != null)
            {
                UpdateComplete(this);
            }
        }
    }
}
