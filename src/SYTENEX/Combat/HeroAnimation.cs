/*
 * Drives the hero through Unity's legacy Animation component, addressing clips by name. OnAwake
 * must run first: it finds the Animation in the children and wakes the SkinnedMeshGhostShadow on
 * the same object, and every other member indexes that Animation by clip name. On spawn it starts
 * the idle clip.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimation : CharacterAnimation
    {
        private Animation anim;
        private SkinnedMeshGhostShadow skinnedMeshGhostShadow;

        public HeroAnimation()
        {
        }

        public override void OnAwake(CharacterComponenManager componentManager)
        {
            base.OnAwake(componentManager);
            anim = GetComponentInChildren<Animation>();
            skinnedMeshGhostShadow = GetComponent<SkinnedMeshGhostShadow>();
            skinnedMeshGhostShadow.OnAwake(this);
        }

        public override string PlayingAnim
        {
            get
            {
                // Returns the name of the first state the Animation reports as playing; if none is
                // playing, it falls back to currentAnim, the last name passed to PlayAnimation.
                foreach (AnimationState state in anim)
                {
                    if (anim.IsPlaying(state.name))
                    {
                        return state.name;
                    }
                }
                return currentAnim;
            }
        }


        /// <summary>
        /// Records the name, then sets that clip's own speed to timeScale before playing, so a
        /// scale of 0.5 halves only this clip's playback rate.
        /// </summary>
        public override void PlayAnimation(string name, bool loop = false, float timeScale = 1f)
        {
            currentAnim = name;
            anim[name].speed = timeScale;
            anim.Play(name);
        }

        public override float AnimTime(string name)
        {
            return anim[name].time;
        }

        public override float AnimTimeLength(string name)
        {
            return anim[name].length;
        }

        protected override void OnSpawn()
        {
            PlayAnimation(idle, true);
        }

        public override void SetAnimationLayer(string name, int layer)
        {
            anim[name].layer = layer;
        }

        public override void AddMixingTransform(string name, Transform mixTransform)
        {
            anim[name].AddMixingTransform(mixTransform);
        }
    }

}//End SYTENEX.Combat namespace
