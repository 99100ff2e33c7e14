/*
 * Defines a state. InitState hands it an IComponentManager, and EnterState, UpdateState with a
 * time delta and ExitState drive it. The remaining methods deliver input, skill, hit, victory,
 * climb-block and trampoline events to it.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public interface IState
    {
        string Name();
        void InitState(IComponentManager componentManager);
        void UpdateState(float dt);
        void EnterState();
        void ExitState();
        void OnInputMoveLeft();
        void OnInputMoveRight();
        void OnInputJump();
        void OnInputAttack();
        void OnInputTool();
        void OnInputDash();
        void OnInputStopMove();
        void OnTriggerSkill(ISkill skill);
        void OnHit(int priority);
        void OnVictory(int direction = 1);
        void OnHitClimbBlock();
        void ForceByTrampolines(Vector3 position,Vector2 force);
    }
}
