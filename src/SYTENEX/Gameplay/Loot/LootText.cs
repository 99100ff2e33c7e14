/*
 * Floating "+value" label. Awake moves its text mesh onto the UI sorting layer. ShowTextLoot
 * places it, sets the text and, using DOTween, pops its visual from zero to 1.2 scale over 0.25 s,
 * then settles it to 1 over 0.1 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Gameplay.Loot
{
        public class LootText : MonoBehaviour
        {
                #region Inspector
                [SerializeField]
                private TextMesh textMesh;

                [SerializeField]
                private Transform visual;
                #endregion

                private void Awake()
                {
                        SetLayerTextMesh();
                }
		
                private void SetLayerTextMesh()
                {
                        var textMeshRenderer = textMesh.GetComponent<MeshRenderer>();
                        textMeshRenderer.sortingLayerName = GameLayer.UI;
                }

                public void ShowTextLoot(Vector3 position, int value)
                {
                        transform.position = position;
                        textMesh.text = "+" + value;
                        // Starting at zero scale makes every reuse replay the pop from nothing.
                        visual.localScale = Vector3.zero;
                        gameObject.SetActive(true);
                        visual.DOScale(1.2f, 0.25f).OnComplete(() =>
                        {
                                visual.DOScale(1f, 0.1f);
                        });
                }
        }
}
