/*
 * Runs a two-slot sale banner: ShowNextPack advances the index, slides the incoming pack in from
 * the right while the other slides left, and updates the label; OpenCurrentPackIndex opens the
 * subscription panel for the shown pack. The isDoingMove flag is set when a slide starts and
 * cleared by that slide's completion callback, so both public calls do nothing while a slide runs.
 * Start resets to index 0 with pack1 in view.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SYTENEX.UI
{
    public class SalePackageBannerController : MonoBehaviour
    {
        private const int moveLength = 400;
        [SerializeField]
        private Text txtPackName;
        [SerializeField]
        private RectTransform pack1Rect;
        [SerializeField]
        private RectTransform pack2Rect;

        private readonly int TOTAL_PACK = 2;
        private readonly float moveTime = 0.3f;
        private Tweener showTweener;

        private int currentIndex;
        private bool isDoingMove;
        /// <summary>
        /// index1Pos is the visible slot; index2Pos sits moveLength (400) to its right, where the
        /// incoming pack starts.
        /// </summary>
        private readonly Vector3 index1Pos = new Vector3(0, 0, 0);
        private readonly Vector3 index2Pos = new Vector3(moveLength, 0, 0);

        void Start()
        {
            SetToDefault();
        }

        public void ShowNextPack()
        {
            if (isDoingMove) return;

            // Wraps around the two packs, e.g. from 1, (1 + 1) % 2 gives 0.
            currentIndex = (currentIndex + 1) % TOTAL_PACK;
            DoMoveShowPack();
            ShowPackName();
        }

        private void ShowPackName()
        {
            string packName = string.Empty;
            if (currentIndex == 0)
            {
                packName = "BRAVE SANTA";
            }
            else if (currentIndex == 1)
            {
                packName = "STONE PACKAGE";
            }
            txtPackName.text = packName;
        }

        private void DoMoveShowPack()
        {
            StopShowTweener();
            isDoingMove = true;
            // Each branch first snaps the outgoing pack to the visible slot and the incoming one
            // to the right slot, then tweens both 400 left together; only the incoming tween is
            // kept, and its completion ends the move.
            if (currentIndex == 0)
            {
                pack2Rect.anchoredPosition3D = index1Pos;
                pack1Rect.anchoredPosition3D = index2Pos;
                pack2Rect.DOLocalMoveX(-moveLength, moveTime);
                showTweener = pack1Rect.DOLocalMoveX(0, moveTime).OnComplete(CompleteMove);
            }
            else if(currentIndex == 1)
            {
                pack1Rect.anchoredPosition3D = index1Pos;
                pack2Rect.anchoredPosition3D = index2Pos;
                pack1Rect.DOLocalMoveX(-moveLength, moveTime);
                showTweener = pack2Rect.DOLocalMoveX(0, moveTime).OnComplete(CompleteMove);
            }
        }

        private void CompleteMove()
        {
            isDoingMove = false;
            showTweener = null;
        }

        private void StopShowTweener()
        {
            if (showTweener != null)
            {
                showTweener.Kill();
                showTweener = null;
            }
        }

        private void SetToDefault()
        {
            currentIndex = 0;
            ShowPackName();
            // Clears isDoingMove and the stored tweener so the first ShowNextPack is not blocked.
            CompleteMove();
            pack1Rect.anchoredPosition3D = index1Pos;
            pack2Rect.anchoredPosition3D = index2Pos;
        }

        public void OpenCurrentPackIndex()
        {
            if (isDoingMove) return;
            // Only indices 0 and 1 open a panel, each with its own subscription id.
            if (currentIndex == 0)
            {
                Entry.EntryController.Instance.MainMenuController.OpenSubscribeItemPanel("christmas2018");
            }

            else if (currentIndex == 1)
            {
                Entry.EntryController.Instance.MainMenuController.OpenSubscribeItemPanel("dailystones7");
            }
                
        }
    }
}
