/*
 * A pooled 2D projectile flies under physics until its lifetime ends or a trigger fires. Launch
 * resets its state and applies the force, and Update turns the visual child to follow the
 * velocity. A recognised target goes to the source skill and the spear hides; anything else leaves
 * it stuck in place and hides it a second later.
 */
using UnityEngine;

namespace SYTENEX.Combat {
    public class SkullSpear : MonoBehaviour , ISkillImpactor{

        [SerializeField] Rigidbody2D rig2d  = null;
        [SerializeField] BoxCollider2D box2d = null;
        [SerializeField] float timeLife     = 2f;
        [SerializeField] Vector2 veloc      = Vector2.zero;
        [SerializeField] Transform visualChild;
        private ISkill source;
        private float elapsed = 0;
        private Vector2 Velocity{
            set =>
                rig2d.velocity = value;
        }
        public void AddForce(Vector2 force)
        {
            rig2d.AddForce(force);
        }
        public void Launch(Vector3 launchPos, Vector2 force){
            // A blocked hit schedules DisableObject, and cancelling it keeps that pending call
            // from hiding a relaunched spear.
            CancelInvoke("DisableObject"); 
            // OnHitBlock switches the component off, so Update would not run again without this.
            enabled = true;
            elapsed = 0;
            transform.position = launchPos;
            rig2d.isKinematic = false;
            box2d.enabled = true;
            SetActive(true);
            // A spear pooled mid-flight still holds its old velocity.
            Velocity = Vector2.zero;
            AddForce(force);
            
        }

        private void Update() {
            elapsed += Time.deltaTime;
            if (elapsed > timeLife) {
                DisableObject();
                return;
            }

            veloc = rig2d.velocity;

            visualChild.rotation = Quaternion.LookRotation(veloc);
            Vector3 v = visualChild.localEulerAngles;
            visualChild.localEulerAngles = new Vector3(0f,v.y- 90f, -v.x);
        }

        public void Init(ISkill sourceSkill) => DefineSkill(sourceSkill);

        public void DefineSkill(ISkill iSkill)
        {
            source = iSkill;
        }

        public void ImpactOnTarget(IImpactableObject target){
            if(target != null){
                // source must already be set through Init or DefineSkill.
                source.ImpactOnTarget(target);
                SetActive(false);
            } else {
                OnHitBlock();
            }
        }

        private void OnTriggerEnter2D(Collider2D col) 
		    => ImpactOnTarget(Gameplay.DefinedImpactableObject.GetImpactableObject(col));

        private void OnHitBlock(){
            // These steps freeze the spear where it hit and stop further triggers during the
            // one-second delay.
            rig2d.isKinematic = true;
            box2d.enabled = false;
            rig2d.velocity = Vector2.zero;
            enabled = false;
            Invoke("DisableObject", 1f);
        }


        private void DisableObject() => SetActive(false);
        public void SetActive(bool isActive) => gameObject.SetActive(isActive);
    }
}
