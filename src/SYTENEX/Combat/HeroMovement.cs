/*
 * Adds a cooldown-gated dash and a slide effect toggle to the character movement. Dash locks
 * gravity, clears availability, uses Unity's Invoke to schedule RefreshDash after dashCooldown
 * seconds, and starts the matching cooldown on the dash button so the UI and the gate expire
 * together.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroMovement : CharacterMovement
    {
        [SerializeField] private GameObject fxSlide;
        
        [SerializeField] private float dashCooldown    = 1f;
        
        /// <summary>
        /// Must match the RefreshDash method name, because Unity's Invoke finds the method by
        /// string.
        /// </summary>
        private const string refreshDash = "RefreshDash";

        private bool isDashAvailable = true;

        public override bool IsDashAvailable
        {
            get { return isDashAvailable; }
        }
        
        public override float DashCooldown  { get { return dashCooldown; } }

        public override void Dash()
        {
            // Gravity is only locked here; this class never unlocks it.
            LockGravity = true;
            isDashAvailable = false;
            Invoke(refreshDash, dashCooldown);
            componentManager.InputManager.DashControlBtn.DoCooldown(dashCooldown);
        }

        public override void EnableSlideFx(bool isEnable)
        {
            fxSlide.SetActive(isEnable);
        }

        private void RefreshDash()
        {
            isDashAvailable = true;
        }
    }
}
