/*
 * Idle state holding an idleTime field; it adds no behavior of its own.
 */
using SYTENEX;
using SYTENEX.Combat;
using SYTENEX.Combat.Events;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class SamuraiIdleState : IdleState
    {
        protected float idleTime;
    }
}
