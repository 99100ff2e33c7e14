/*
 * Plays enemy animations through a Spine SkeletonAnimation found among the children. OnAwake must
 * find that component and caches its skeleton data for duration lookups. OnStart caches the
 * animation state that AnimTime reads, and sleeping or waking simply disables or enables the Spine
 * component.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class EnemyAnimation : CharacterAnimation
    {
        private SkeletonAnimation spineAnim;

        private Spine.AnimationState animState;

        private SkeletonData skeletonData;

        public override void OnAwake(CharacterComponenManager componentManager)
        {
            base.OnAwake(componentManager);
            spineAnim = GetComponentInChildren<SkeletonAnimation>();

            if (spineAnim == null)
            {
                Debug.LogError("Component not found SkeletonAnimation");
                return;
            }
            skeletonData = spineAnim.skeletonDataAsset.GetAnimationStateData().SkeletonData;
        }

        public override void OnStart()
        {
            base.OnStart();
            animState = spineAnim.AnimationState;
        }

        public override void PlayAnimation(string name, bool loop = false, float timeScale = 1f)
        {
            // The time scale applies to the whole skeleton, so it also governs later animations
            // until the next PlayAnimation call.
            spineAnim.timeScale = timeScale;
            spineAnim.AnimationState.SetAnimation(0, name, loop);
        }

        public override float AnimTime(string name)
        {
            // Ignores name and reports the elapsed time of whatever is playing on track 0.
            return animState.GetCurrent(0).trackTime;
        }

        public override float AnimTimeLength(string name)
        {
            // Looks the duration up by name in the skeleton data, regardless of what is currently
            // playing.
            return skeletonData.FindAnimation(name).Duration;
        }

        public override void OnWakeUp()
        {
            spineAnim.enabled = true;
        }

        public override void OnGoSleep()
        {
            spineAnim.enabled = false;
        }

        public override void SetToSetupPose()
        {
            // Tracks are cleared first so that no animation reapplies itself over the setup pose.
            spineAnim.AnimationState.ClearTracks();
            spineAnim.skeleton.SetToSetupPose();
        }
    }
}
