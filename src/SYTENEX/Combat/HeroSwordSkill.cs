/*
 * Implements the sword skill as a state. On entry it plays the slash effect, turns off the soft
 * body, hides the character's animator object and starts the button cooldown. Timed skill actions
 * fire the main impact (sound, hit area and shake); the final action fires a landing attack with
 * extra sound, particles, a preset camera shake and the end clip. When the animation ends, gravity
 * and facing are restored and the state goes to idle or an air-attack fall. Damage is reduced to
 * 60% of the base stat.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using SYTENEX.Gameplay.View;

namespace SYTENEX.Combat
{
    public class HeroSwordSkill : CharacterSkill
    {
        /// <summary>
        /// Hit area that calls ImpactOnTarget; it is told about this skill in OnStart.
        /// </summary>
        [SerializeField]
        protected SkillImpacter skillImpacter;
        [SerializeField]
        private SpineEffectAnimationEventTrigger slashEffect;

        [SerializeField]
        ShakePreset landingShakePreset;
        private ControlButton skillControlBtn;
        [SerializeField]
        private ParticleSystem fxParticleSkill;

        /// <summary>
        /// Animator hash for the end clip played after landing, computed once per instance.
        /// </summary>
        int endAnimHash = Animator.StringToHash("EndSwordSkill");

        public override void OnStart()
        {
            base.OnStart();
            skillImpacter.DefineSkill(this);
            slashEffect.Init(false);
            // The button and its icon are set up here, so EnterState's cooldown call relies on
            // OnStart having run first.
            skillControlBtn = this.componentManager.InputManager.SkillControlBtn;

            var icon = ScriptableObjectData.WeaponCollection.GetWeaponTypeConfig(WeaponType.Sword).WeaponSkillIcon;
            skillControlBtn.SetIcon(icon);
        }

        public override bool IsAvailable()
        {
            // Gameplay: only use when player is in the ground
            return this.isReady && !this.componentManager.CharacterMovement.IsInTheAir;
        }

        #region State Machine

        public override void EnterState()
        {
            base.EnterState();
            slashEffect.PlayDefinedDefaultAnimation(true, false);
            componentManager.CharacterBody.EnableSoftBody(false);
            // The animator object stays hidden until LandingAttack or ExitState shows it again.
            componentManager.CharacterAnimation.Animator.gameObject.SetActive(false);
            skillControlBtn.DoCooldown(cooldown);
        }

        public override void ExitState()
        {
            base.ExitState();
            componentManager.CharacterBody.EnableSoftBody(true);
            componentManager.CharacterAnimation.Animator.gameObject.SetActive(true);
        }

        #endregion

        #region Skill

        public override void SetUpSkillActions()
        {
            // Every action except the last fires OnTriggerMainEvent, and the last fires
            // LandingAttack. Times are divided by timeScale: a time frame of 0.6 at scale 2 fires
            // at 0.3.
            int lastIndex = skillActions.Length - 1;
            for (int i = 0; i < lastIndex; i++)
            {//the last action  landing is different,so w make a diferrent set up for her
                skillActions[i].SetupAction(skillActions[i].TimeFrame / timeScale, OnTriggerMainEvent);
            }
            // An empty skillActions array makes lastIndex -1, and this index then throws.
            skillActions[lastIndex].SetupAction(skillActions[lastIndex].TimeFrame / timeScale, LandingAttack);
        }

        public override void OnTriggerMainEvent()
        {
            SoundManager.Instance.PlayOneShot(mainAudioClip);
            skillImpacter.SetActive(true);
            DoShake();
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            // The damage passed on is the value left after UpdateSkillStat's reduction.
            target.GetDamaged(damage);
        }

        private void LandingAttack()
        {
            // The animator is shown again here so the end clip can play before the state exits.
            componentManager.CharacterAnimation.Animator.gameObject.SetActive(true);
            SoundManager.Instance.PlayOneShot(mainAudioClip);
            SoundManager.Instance.PlayOneShot(subAudioClip);
            SoundManager.Instance.PlayOneShot(subAudioClip);
            SoundManager.Instance.PlayOneShot(subAudioClip);

            fxParticleSkill.Play();
            skillImpacter.SetActive(true);
            // Every shake parameter comes straight from the serialized preset.
            ProCamera2DShake.Instance.Shake(landingShakePreset.Duration, landingShakePreset.Strength, landingShakePreset.Vibrato, landingShakePreset.Randomness, landingShakePreset.InitialAngle, landingShakePreset.Rotation, landingShakePreset.Smoothness, landingShakePreset.IgnoreTimeScale);
            this.anim.PlayAnimationHash(endAnimHash, false, 1f);

        }

        protected override void OnAnimationEnd()
        {
            movement.LockGravity = false;
            // Facing follows held input; with nothing held it is left as it was.
            if (inputManager.IsInputLeft)
            {
                movement.SetDirection(Direction.LEFT, true);
            }
            else if (inputManager.IsInputRight)
            {
                movement.SetDirection(Direction.RIGHT, true);
            }

            // Still airborne after the skill leads to the air-attack fall; otherwise the hero goes
            // to idle.
            if (movement.IsInTheAir)
            {
                this.anim.PlayAnimationHash(CharacterAnimation.doubleJumpFallHash, false, 1f);
                this.stateMachine.ChangeState(StateMachine.airAttackFall);
            }
            else
            {
                this.anim.PlayAnimationHash(CharacterAnimation.idleHash, false, 1f);
                this.stateMachine.ChangeState(StateMachine.idle);
            }
        }

        #endregion

        #region Input Handling
        /// <summary>
        /// Dash and jump are ignored while the skill runs.
        /// </summary>
        public override void OnInputDash()
        {

        }

        public override void OnInputJump()
        {

        }

        #endregion

        public override void UpdateSkillStat()
        {
            // The base recalculation runs first and the reduction is applied to its result, so a
            // damage of 100 becomes 60.
            base.UpdateSkillStat();

            //Sword Eff: Damage reduce: 40%
            damage.value *= 0.6f;
        }
    }
}
