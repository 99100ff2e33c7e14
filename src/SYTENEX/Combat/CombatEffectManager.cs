/*
 * Routes character damage reports to an on-screen combat text log. Callers report damage through
 * the static InvokeCharacterGetDamaged, which fires a static delegate. The handler attached to
 * that delegate spawns a text log instance and passes it the damage result and the character.
 * OnAwake attaches the handler and OnDestroy detaches it; because both the delegate and the
 * handler are static, the subscription is shared by every instance of the component.
 */
using System;
using SYTENEX.Gameplay;
using UnityEngine;
using SYTENEX.Utilities;
using Motion = UnityEngine.Motion;

namespace SYTENEX.Combat {
        public class CombatEffectManager : MonoBehaviour {
                #region Unity LifeCircle

                public void OnAwake () {
                        // The event is static, so each call adds one more subscription, and two
                        // calls would log every hit twice.
                        onCharacterGetDamaged += OnCharacterGetDamagedHandler;
                }

                public void OnDestroy () {
                        // Detach the handler; the empty delegate stays, so later damage shows nothing.
                        onCharacterGetDamaged -= OnCharacterGetDamagedHandler;
                }
                #endregion

                #region Event Handlers
                /// <summary>
                /// Starts as an empty delegate, so invoking it with no handler attached does
                /// nothing instead of throwing on null.
                /// </summary>
                private static Action<CharacterComponenManager, DamageResult> onCharacterGetDamaged = delegate(CharacterComponenManager character, DamageResult damageResult) {  };
                #endregion

                #region Static Methods
                public static void InvokeCharacterGetDamaged (CharacterComponenManager character, DamageResult damageResult) {
                        onCharacterGetDamaged(character, damageResult);
                }

                private static void OnCharacterGetDamagedHandler (CharacterComponenManager character, DamageResult damageResult) {
                        // show data results and impact fx
                        var log = ScriptableObjectData.GameplayPrefabs.GetTextLogInstance();
                        log.GetComponent<CombatTextLog>().LogDamageResult(damageResult, character);
                }
                #endregion
        }
}
