/*
 * Static helpers for stopping a DOTween tweener and for telling whether a tower spawn position is
 * one of the three ground slots.
 */
using DG.Tweening;
using SYTENEX.Combat.Tower;
using UnityEngine;

public class GameUtilities : MonoBehaviour
{
    #region Methods

    #region Utilities

    #region Tween

    /// <summary>
    /// The null-conditional call turns a null tweener into a no-op, so callers need not check
    /// first.
    /// </summary>
    public static void KillTween(Tweener tweener)
    {
        tweener?.Kill();
    }

    #endregion

    #region Spawn

    public static bool IsGroundSpawnPosition(SpawnPositionId spawnPositionId)
    {
        // Only Ground1, Ground2 and Ground3 count as ground.
        return spawnPositionId == SpawnPositionId.Ground1 || spawnPositionId == SpawnPositionId.Ground2 ||
               spawnPositionId == SpawnPositionId.Ground3;
    }

    #endregion

    #endregion

    #endregion // Methods
}
