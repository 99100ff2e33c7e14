/*
 * On enable, a Unity Invoke named by the inherited onActiveDamage value runs after delayActive.
 * The damage and deactivate methods switch the collider and the visual on and off together.
 */
using UnityEngine;

namespace SYTENEX.Gameplay
{
    public class BayChongLoop : LoopTrap
    {
        [SerializeField]
        protected BoxCollider2D damageCollider;
        [SerializeField]
        protected GameObject trapVisual;

        protected void OnEnable()
        {
            Invoke(onActiveDamage, delayActive);
        }

        public override void OnActiveDamage()
        {
            damageCollider.enabled = true;

            trapVisual.SetActive(true);
        }

        public override void OnDeactiveDamage()
        {
            damageCollider.enabled = false;

            trapVisual.SetActive(false);
        }
    }

}
