/*
 * Declares an empty component with no data or behaviour of its own.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class GhostShadow : MonoBehaviour
    {

    }
}
