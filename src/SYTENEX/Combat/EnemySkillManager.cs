/*
 * Enemy skill manager that finds an opponent by overlapping a circle of sightRadius around the
 * check point. When delaySelectSkill is positive, it picks skills on a countdown. In Tower mode
 * the sight radius is set to 20 at start.
 */
using SYTENEX.Gameplay;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class EnemySkillManager : CharacterSkillManager
    {
        public override void OnStart()
        {
            base.OnStart();
            if (GameplayManager.GameMode == GameMode.Tower)
            {
                sightRadius = 20f;
            }
        }
        protected override void CheckOpponentInTheSight()
        {
            // OverlapCircle yields at most one collider. Its impactable object becomes the current
            // target, and an empty result clears both the target and the in-sight flag.
            Collider2D opponent = Physics2D.OverlapCircle(rayPointOpponentCheck.position, sightRadius, whatIsOpponent);
            if (opponent != null)
            {
                isOpponentInTheSight = true;
                currentTarget = DefinedImpactableObject.GetImpactableObject(opponent);
            }
            else
            {
                isOpponentInTheSight = false;
                currentTarget = null;
            }
        }

        public override void UpdateComponent(float deltaTime)
        {
            base.UpdateComponent(deltaTime);
            if (delaySelectSkill > 0)
            {
                // elapsed counts down. Once it is below zero and no skill is selected, it resets
                // to delaySelectSkill and a skill is picked. For example, a 1.5 s delay allows at
                // most one selection every 1.5 s.
                elapsed -= deltaTime;
                if (elapsed < 0 && selectedSkill == null)
                {
                    elapsed = delaySelectSkill;
                    SelectSkillToCast();
                }
            }
        }

   
        public override bool IsAvailableToCast()
        {

            // While the countdown is still positive, no cast is allowed, even when a skill is
            // already selected.
            if (delaySelectSkill > 0 && elapsed > 0)
                return false;

            if (selectedSkill != null)
                return selectedSkill.IsAvailable();

            return false;
        }
    }
}
