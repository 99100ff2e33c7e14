/*
 * Mission selection panel that can be shown or hidden. It flips its background tween's pause state
 * each time it is enabled and each time it is disabled.
 */
using DG.Tweening;
using UnityEngine;

namespace SYTENEX.Entry.Story
{
    public class MissionSelectionController : MonoBehaviour
    {
        [SerializeField] DOTweenAnimation backgroundTween;

        private void OnEnable()
        {
            backgroundTween.DOTogglePause();
        }

        private void OnDisable()
        {
            backgroundTween.DOTogglePause();
        }

        public void SetActive(bool isActive)
        {
            this.gameObject.SetActive(isActive);
        }
    }
}
