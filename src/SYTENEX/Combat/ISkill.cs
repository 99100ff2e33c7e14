/*
 * Extends IState, so a skill is also a state with the same enter, update and exit calls. It adds
 * its own setup, availability check, ranges and hooks for impacts and reported damage.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public interface ISkill : IState
    {
        void OnAwake();                
        void OnStart();
        void InitSkill();        
        bool IsAvailable();        
        void OnRefreshed();
        void BeTriggered();
        void ImpactOnTarget(IImpactableObject target);       
        // callback when the last attack of this skill is just finished
        void OnFinishCausingDamage();       
        float HorizontalRange { get; }                  
        float VerticleRange { get; }
        void ReportTargetTakeDamage(float damage);
    }
}
