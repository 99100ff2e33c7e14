/*
 * Handles choosing and casting skills. It exposes the current target, attack ranges and sight and
 * range checks, and takes calls to select, cast, refresh and leave the skill state.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
	public interface ISkillManager {

        IImpactableObject CurrentTarget {get;}
        float HorizontalRange { get; }
        float VerticleRange { get; }
        void OnSkillRefreshed();
        bool IsOpponentInTheSight { get; }
        bool IsTargetInAttackRange { get; }
        bool IsAvailableToCast();
		void CastSelectedSkill ();
		void SelectSkillToCast();
        void OnExitSkillState();
        bool IsTargetInHorizontalAttackRange { get; }
        bool IsTargetInVerticleAttackRange { get; }
    }
}
