/*
 * A weapon-type selection button that reports its position among its sibling buttons to registered
 * listeners, shows a weapon icon and a lock overlay, and grows when highlighted. EnableHighlight
 * can also move a shared highlight frame under this button, where it draws behind the button's
 * other children.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Entry.Character
{
	public class BtnSelectWeaponType : MonoBehaviour
	{
		[SerializeField]
		private RectTransform rectTrans;

		[SerializeField]
		private Image weaponIcon;

		[SerializeField]
		private GameObject locker;

		private Vector2 highlightSize = new Vector2(100f, 100f);

		private Vector2 normalSize = new Vector2(80f, 80f);

		private Vector3 highlightScale = new Vector3(1.2f, 1.2f, 1.2f);

		private Vector3 normalScale = Vector3.one;

		/// <summary>
		/// Starts as an empty delegate, so invoking it works with no listeners. SetListener adds
		/// with +=, so a listener registered twice is called twice.
		/// </summary>
		private Action<int> onSelectWeaponIndex = delegate
		{
		};

		public void SetListener(Action<int> listener)
		{
			this.onSelectWeaponIndex += listener;
		}

		public void SelectWeaponIndex()
		{
			if (this.onSelectWeaponIndex != null)
			{
				// The index is this button's order among its parent's children, so the third child
				// reports 2. Reordering the children changes the reported index.
				this.onSelectWeaponIndex(transform.GetSiblingIndex());
			}
		}

		public void SetIcon(Sprite weaponIcon)
		{
			this.weaponIcon.sprite = weaponIcon;
		}

		public void EnableLock(bool isEnable)
		{
			this.locker.SetActive(isEnable);
		}

		public void EnableHighlight(bool isEnable, RectTransform highlight = null)
		{
			if (isEnable)
			{
				this.rectTrans.sizeDelta = this.highlightSize;
				this.rectTrans.localScale = this.highlightScale;
				if (highlight != null)
				{
					highlight.SetParent(this.rectTrans);
					highlight.anchoredPosition3D = Vector3.zero;
					highlight.sizeDelta = Vector2.one * 120f;
					highlight.localScale = Vector3.one;
					// Children draw in sibling order, so as the first sibling the 120x120 frame is
					// drawn behind the button's icon and lock.
					highlight.SetAsFirstSibling();
				}
			}
			else
			{
				this.rectTrans.sizeDelta = this.normalSize;
				this.rectTrans.localScale = this.normalScale;
			}
		}
	}
}
