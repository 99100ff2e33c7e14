/*
 * Holds a character's two 2D box colliders, head anchor and visual object, and lets other code
 * switch each one on or off. On awake it registers the soft collider as the impactable collider
 * tied to the character's stat manager.
 */
using SYTENEX.Gameplay;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class CharacterBody : MonoBehaviour
    {
        #region fields & properties

        [SerializeField] protected BoxCollider2D softBody;
        [SerializeField] protected BoxCollider2D hardBody;
        [SerializeField] protected Transform headAnchor;
        [SerializeField] protected GameObject bodyVisual;

        public Vector3 HeadPosition => headAnchor.position;

        #endregion

        #region API

        public void OnAwake(CharacterComponenManager componentManager)
        {
            // Needs StatManager to be set already, which the manager's Awake does before it calls
            // InitAwake.
            DefinedImpactableObject.DefineImpactableCollider(softBody, componentManager.StatManager);
        }

        public virtual void EnableSoftBody(bool isEnable)
        {
            softBody.enabled = isEnable;
        }

        public virtual void EnableHardBody(bool isEnable)
        {
            hardBody.enabled = isEnable;
        }

        public virtual void EnableVisual(bool isEnable)
        {
            bodyVisual.SetActive(isEnable);
        }

        #endregion
    }
}
