/*
 * Drives the hero through a Mecanim Animator using hashed trigger names instead of clip names.
 * OnAwake takes the movement component from the manager, finds the Animator in the children, wakes
 * the ghost-shadow component and writes the configured weapon type into the Animator, writing it
 * again when the manager signals ready. Each frame UpdateComponent feeds the grounded flag from
 * movement. States call PlayAnimationHash and then poll PlayingHashAnim and IsEndCurrentAnimation
 * to decide when a clip is done.
 */
#region using directives

using UnityEngine;

using System.Collections.Generic;

#endregion

namespace SYTENEX.Combat
{
    public class HeroAnimator : CharacterAnimation
    {
        public override Animator Animator => anim;

        #region field
        private Animator anim;
        private SkinnedMeshGhostShadow skinnedMeshGhostShadow;
        private IMovement movement;
        #endregion

        #region global state
        Dictionary<object,float> dictClipLength = new Dictionary<object, float>();
        #endregion

        #region methods
        public override void OnAwake(CharacterComponenManager componentManager)
        {
            base.OnAwake(componentManager);
            movement = componentManager.CharacterMovement;
            anim = GetComponentInChildren<Animator>();
            skinnedMeshGhostShadow = GetComponent<SkinnedMeshGhostShadow>();
            skinnedMeshGhostShadow.OnAwake(this);

            SetUpWeaponParams();

            // The weapon parameter is written again once the manager is ready, so the Animator
            // holds the config value as read at that point.
            componentManager.AddOnReadyListener(OnCharacterReady);
        }
        void OnCharacterReady()
        {
            SetUpWeaponParams();
        }

        public override void UpdateComponent(float deltaTime)
        {
            // The grounded flag, the inverse of movement's in-air flag, is written only while the
            // Animator is enabled and its object active.
            if (anim.isActiveAndEnabled)
            {
                anim.SetBool(CharacterAnimation.isGroundedHash, !movement.IsInTheAir);
            }
            
        }

        public override string PlayingAnim
        {
            get
            {
                return "";
            }
        }

        public override int PlayingHashAnim
        {
            get
            {
                // Returns the last hash passed to PlayAnimationHash, not a value read back from
                // the Animator, so it can name a trigger whose state has not started yet.
                return currentHashAnim;
            }
        }

        public override void PlayAnimationHash(int hashName, bool loop = false, float timeScale = 1f)
        {
            currentHashAnim = hashName;
            // Animator.speed scales every layer, so timeScale here affects the whole character,
            // not just the triggered state.
            anim.speed = timeScale;
            anim.SetTrigger(hashName);
        }
        public override void ResetTriggerAnimationByHash(int hashName)
        {
            anim.ResetTrigger(hashName);            
        }

        public override float AnimHashLength(int hashName)
        {
            // Reads layer 0 only; when the current state is not the requested hash the method
            // returns 100 instead of a clip length.
            if (anim.GetCurrentAnimatorStateInfo(0).shortNameHash == hashName)
            {
                AnimatorClipInfo[] clipInfo = anim.GetCurrentAnimatorClipInfo(0);
                return clipInfo[0].clip.length;
            }
            return 100;
        }

        public override float AnimHashTime(int hashName)
        {
            AnimatorStateInfo curState = anim.GetCurrentAnimatorStateInfo(0);
            if (curState.shortNameHash == hashName)
            {
                AnimatorClipInfo[] clipInfo = anim.GetCurrentAnimatorClipInfo(0);
                // normalizedTime counts loops, so a 0.5 s clip at normalized time 2.5 reports 1.25
                // s; a state other than the requested one reports 0.
                return clipInfo[0].clip.length * curState.normalizedTime;
            }
            return 0;
        }

        public override void PlayAnimation(string name, bool loop = false, float timeScale = 1f)
        {

        }
        public override bool IsEndCurrentAnimation
        {
            get
            {
                AnimatorStateInfo curState = anim.GetCurrentAnimatorStateInfo(0);
                // A state with no clip on layer 0 counts as already ended, which also keeps the
                // [0] index below in range.
                if (anim.GetCurrentAnimatorClipInfo(0).Length == 0)
                {
                    return true;
                }
                AnimatorClipInfo clipInfo = anim.GetCurrentAnimatorClipInfo(0)[0];
                // Equivalent to normalizedTime >= 1 for a clip of positive length: a 2 s clip at
                // 1.05 gives 2.1 >= 2. A state still blending on layer 0 never counts as ended.
                return clipInfo.clip.length * curState.normalizedTime >= clipInfo.clip.length && !anim.IsInTransition(0);
            }
        }

        #endregion


        #region PRIVATE METHOD
        void SetUpWeaponParams()
        {
            anim.SetInteger(CharacterAnimation.weaponTypeHash, (int)ScriptableObjectData.GameplayConfig.WeaponType);
        }
        #endregion

    }
}//End SYTENEX.Combat
