/*
 * Hooks a hit effect to the stat manager's hit event. Start builds the effect through InitFx
 * before registering PlayFx, and subclasses fill in both.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HitFx : MonoBehaviour
    {
        [SerializeField] protected CharacterStatManager statManager;
        [SerializeField] protected GameObject fxPrefab;

        protected virtual void Start()
        {
            InitFx();
            statManager.AddOnHitListener(PlayFx);
        }

        protected virtual void InitFx() { }

        public virtual void PlayFx(int priority)
        {

        }
    }
}
