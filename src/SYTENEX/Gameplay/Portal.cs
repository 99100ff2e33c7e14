/*
 * Raises a portal's visual with a tween when something enters its trigger and lowers it on exit.
 * In event mode, the detector stays off until a ChapterBossDieEvent arrives, which also allows
 * opening.
 */
using DG.Tweening;
using GameEvent;
using SYTENEX.Combat.Events;
using UnityEngine;

namespace SYTENEX.Gameplay
{
	public class Portal : MonoBehaviour
	{
		[SerializeField]
		private Transform portalVisual;

		[SerializeField]
		private GameObject detecter;

		private Tweener tweener;

		[SerializeField]
		private bool isListenEventToOpen;

		[SerializeField]
		private float openUpY = 3f;

		[SerializeField]
		private bool isAllowOpen = true;

		private void Start()
		{
			if (isListenEventToOpen)
			{
				detecter.SetActive(false);
				EventDispatcher.Instance.AddListener<ChapterBossDieEvent>(OnChapterBossDieHandler);
			}
		}


		private void OnDestroy()
		{
			EventDispatcher.Instance.RemoveListener<ChapterBossDieEvent>(OnChapterBossDieHandler);
		}

		private void OnTriggerEnter2D(Collider2D col)
		{
			if (isAllowOpen)
			{
				if (tweener != null)
				{
					// Killing the running tween first keeps two tweens from driving the same y
					// value at once.
					tweener.Kill();
				}
				tweener = portalVisual.DOLocalMoveY(openUpY, 0.5f);
			}
		}

		private void OnTriggerExit2D(Collider2D col)
		{
			// Portals in event mode never close once raised.
			if (!isListenEventToOpen)
			{
				if (tweener != null)
				{
					tweener.Kill();
				}
				tweener = portalVisual.DOLocalMoveY(0f, 0.5f);
			}
		}

		private void OnChapterBossDieHandler(ChapterBossDieEvent @event)
		{
			isAllowOpen = true;
			detecter.SetActive(true);
		}

		public void AllowOpen(bool isAllow)
		{
			// Blocks or allows future openings; it does not lower a portal that is already raised.
			isAllowOpen = isAllow;
		}
	}
}
