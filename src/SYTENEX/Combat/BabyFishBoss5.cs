/*
 * Sends a boss-spawned object straight up and routes its hits through a skill impacter.
 * DefineSkill passes the skill to the impacter, and Launch places the object, activates it and
 * starts its motion and animation.
 */
using Spine.Unity;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class BabyFishBoss5 : MonoBehaviour
    {
        [SerializeField] protected Rigidbody2D rigid2d;
        [SerializeField] SkeletonAnimation anim;
        [SerializeField] SkillImpacter impacter;
        [SerializeField] float speed;

        public void DefineSkill(ISkill iSkill)
        {
            impacter.DefineSkill(iSkill);
        }

        public void Launch(Vector3 position)
        {
            transform.position = position;
            gameObject.SetActive(true);
            rigid2d.velocity = Vector2.up * speed;
            anim.AnimationState.SetAnimation(0, "Up-4", false);
            // Random.Range with int bounds leaves out the max, so the yaw is 0 or 180 degrees and
            // the skeleton is mirrored about half the time.
            anim.transform.localEulerAngles = Vector3.up * 180 * Random.Range(0, 2);
        }
    }
}
