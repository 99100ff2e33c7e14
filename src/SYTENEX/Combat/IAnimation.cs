using UnityEngine;

namespace SYTENEX.Combat
{
    /// <summary>
    /// Animation control used by states and skills; by name for Spine characters and by hash for
    /// Animator characters.
    /// </summary>
    public interface IAnimation
    {
        void PlayAnimation(string name, bool loop = false, float timeScale = 1f);
        void PlayAnimationHash(int hashName, bool loop = false, float timeScale = 1f);
        int PlayingHashAnim { get; }
        bool IsEndCurrentAnimation { get; }
        float AnimTime(string name);
        float AnimTimeLength(string name);
        float AnimHashTime(int hashName);
        void ResetTriggerAnimationByHash(int hashId);
        void SetAnimationLayer(string name, int layer);
        void AddMixingTransform(string name, Transform mixTransform);
    }
}
