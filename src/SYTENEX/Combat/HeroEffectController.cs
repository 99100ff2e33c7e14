/*
 * Turns the hero's ghost shadow on and off by activating a GameObject set in the Inspector, which
 * must be assigned before EnableGhostShadow is called.
 */
#region using directives

using UnityEngine;


#endregion

namespace SYTENEX.Combat
{
    public class HeroEffectController : CharacterEffectController
    {
        #region FIEDLs
        [SerializeField] private GameObject skeletonGhost;
        #endregion
        #region METHODs

        public override void OnAwake(CharacterComponenManager componentManager)
        {
            base.OnAwake(componentManager);
        }
        public override void EnableGhostShadow(bool isEnable)
        {
            skeletonGhost.SetActive(isEnable); 
        }
        #endregion
    }
}//End SYTENEX.Combat
