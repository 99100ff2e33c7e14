/*
 * Moves the assigned trail onto the gameplay sorting layer, at order 10, on Awake.
 */
using UnityEngine;

namespace SYTENEX.Common.Utilities
{
    public class TrailLayerSetter : MonoBehaviour
    {
        [SerializeField]
        TrailRenderer trail;

        void Awake()
        {
            trail.sortingLayerName = GameLayer.GAMEPLAY;
            trail.sortingOrder = 10;
        }
    }
}
