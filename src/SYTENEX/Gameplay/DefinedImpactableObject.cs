/*
 * Static registry that maps 2D colliders to the impactable objects that own them, so collision
 * handlers can turn a Collider2D into something that can be damaged or collected. Registration
 * keeps the first owner of a collider, and lookups return null for colliders never registered.
 */
using System.Collections.Generic;
using System.Linq;
using SYTENEX.Combat;
using UnityEngine;

namespace SYTENEX.Gameplay {

        public class DefinedImpactableObject : MonoBehaviour {

                #region static var
                /// <summary>
                /// A static map shared by every scene; an entry whose collider was destroyed leaves
                /// it at the next registration.
                /// </summary>
                private static Dictionary<Collider2D, IImpactableObject> definedCollider = new Dictionary<Collider2D, IImpactableObject>();
                #endregion

                #region Static Methods

                public static void DefineImpactableCollider (Collider2D collider, IImpactableObject damageAbleObject) {
                        // Through Unity's overloaded ==, a destroyed collider compares equal to
                        // null, which is how dead keys are found; ToList copies them first because
                        // the dictionary cannot change while its keys are being enumerated.
                        foreach (Collider2D destroyed in definedCollider.Keys.Where(key => key == null).ToList()) {
                                definedCollider.Remove(destroyed);
                        }
                        // A collider already registered keeps its original owner, so
                        // re-registering, as BreakableObject does on each enable, changes nothing.
                        if (!definedCollider.ContainsKey(collider)) {
                                definedCollider.Add(collider, damageAbleObject);
                        }
                }
                
                public static IImpactableObject GetImpactableObject (Collider2D itsCollider) {
                        if (definedCollider.ContainsKey(itsCollider)) {
                                return definedCollider[itsCollider];
                        }

                        return null;
                }

                public static bool IsContainObject (Collider2D itsCollider) {
                        return definedCollider.ContainsKey(itsCollider);
                }
                
                #endregion
        }
}
