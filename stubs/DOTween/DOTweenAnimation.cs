// Stand-in for DOTween Pro's DOTweenAnimation component and its base ABSAnimationComponent (library not available here): holds a tween it can pause and resume.
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public abstract class ABSAnimationComponent : UnityEngine.MonoBehaviour
    {
        // The tween the component plays; none until one is assigned (there is no inspector setup).
        public Tween tween;
    }
}

namespace DG.Tweening
{
    public class DOTweenAnimation : ABSAnimationComponent
    {
        public void DOTogglePause()
        {
            if (tween != null)
            {
                tween.isPaused = !tween.isPaused;
            }
        }
    }
}
