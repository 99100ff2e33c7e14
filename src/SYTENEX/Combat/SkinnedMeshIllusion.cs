/*
 * One afterimage. Init fixes the sorting and collects every material of the skinned meshes.
 * SetActive places it at a transform and freezes a chosen pose. Update fades it along a curve and
 * deactivates it once its lifetime ends.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class SkinnedMeshIllusion : MonoBehaviour
    {
        [SerializeField] Animation animation;
        [SerializeField] Animator animator;
        public int meshLayerOrder;
        [SerializeField] SkinnedMeshRenderer[] skinnedMesh;
        public AnimationCurve alphaOverLifeTime;
        float timeLife;
        float elapse;
        List<Material> allMaterials;

        public void Init(float timeLife)
        {
            allMaterials = new List<Material>();
            foreach (var mesh in skinnedMesh)
            {
                mesh.sortingLayerName = GameLayer.GAMEPLAY;
                mesh.sortingOrder = meshLayerOrder;
                for (int matIndex = 0; matIndex < mesh.materials.Length; matIndex++)
                {
                    // Renderer.materials returns per-renderer instances, so fading here does not
                    // touch shared materials.
                    allMaterials.Add(mesh.materials[matIndex]);
                }
            }
            this.timeLife = timeLife;
        }

        public void SetActive(Transform transformInfo, string playingAnim, float time)
        {
            transform.position = transformInfo.position;
            transform.rotation = transformInfo.rotation;
            elapse = 0;
            gameObject.SetActive(true);
            // Only legacy Animation clips present on this object are posed; an unknown name just
            // places and shows it.
            if (animation[playingAnim] != null)
            {
                animation.Play(playingAnim);
                animation[playingAnim].time = time;
                animation[playingAnim].speed = 0;
            }
        }

        public void SetActive(Transform transformInfo, int playingHashAnim, float time)
        {
            transform.position = transformInfo.position;
            transform.rotation = transformInfo.rotation;
            elapse = 0;
            gameObject.SetActive(true);
            // Speed is set to 1 for the Play call and then to 0, holding the pose. Play's third
            // argument is a normalized time.
            animator.speed = 1;
            animator.Play(playingHashAnim, 0, time);
            animator.speed = 0;
        }

        private void Update()
        {
            // Alpha is half the curve value: a curve value of 1 gives 0.5, and 0.4 gives 0.2. The
            // colour channels keep their values.
            var newAlpha = alphaOverLifeTime.Evaluate(elapse / timeLife) * 0.5f;
            {
                Color curColor;
                for (var matIndex = 0; matIndex < allMaterials.Count; matIndex++)
                {
                    curColor = allMaterials[matIndex].color;
                    allMaterials[matIndex].color = new Color(curColor.r, curColor.g, curColor.b, newAlpha);
                }
            }

            elapse += Time.deltaTime;
            if (elapse > timeLife)
            {
                // Deactivating lets the ghost shadow pool reuse this instance.
                gameObject.SetActive(false);
                return;
            }

        }
    }
}
