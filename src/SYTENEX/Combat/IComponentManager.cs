using System;
using UnityEngine;

namespace SYTENEX.Combat
{
    /// <summary>
    /// What states, skills, effects and level pieces reach of a character. The property types are
    /// the concrete components, so callers can use members the smaller interfaces lack.
    /// </summary>
    public interface IComponentManager
    {
        CharacterAnimation CharacterAnimation { get; }
        CharacterMovement CharacterMovement { get; }
        CharacterEffectController EffectController { get; }
        CharacterSkillManager SkillManager { get; }
        CharacterStatManager StatManager { get; }
        StateMachine CharacterStateMachine { get; }
        InputManager InputManager { get; }
        CharacterBody CharacterBody { get; }
        Transform Transform { get; }
        /// <summary>
        /// the center position of character (between hip to head)
        /// </summary>
        Vector3 CenterPosition { get; }

        void AddOnReadyListener(Action listener);
        void OnWakeUp();
        void OnGoSleep();
    }
}
