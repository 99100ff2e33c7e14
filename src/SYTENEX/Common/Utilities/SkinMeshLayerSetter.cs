/*
 * Puts the skinned mesh on the gameplay sorting layer at order 3 once in Awake, then on every
 * enable fades each of its materials' alpha from 0.5 to 0 over one second.
 */
using DG.Tweening;
using UnityEngine;

namespace SYTENEX.Common.Utilities
{
    public class SkinMeshLayerSetter : MonoBehaviour
    {
        [SerializeField] public SkinnedMeshRenderer skinnedMeshRenderer;
        private void Awake()
        {
            skinnedMeshRenderer.sortingLayerName = GameLayer.GAMEPLAY;
            skinnedMeshRenderer.sortingOrder = 3;
        }

        private void OnEnable()
        {
            // Renderer.materials returns per-renderer material instances, so the fade does not
            // touch the shared material assets.
            var materials = skinnedMeshRenderer.materials;
            for (int i = 0; i < materials.Length; i++)
            {
                Material mat = materials[i];
                DOTween.To(() => 0.5f, x => mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, x), 0f, 1f);
            }
        }
    }
}
