/*
 * Leaves a trail of afterimages behind a skinned-mesh character. OnAwake stores the animation
 * source, prebuilds initInstance illusions and disables the component. Enable turns the trail on.
 * Each physics step then adds time until delaySpawn is passed, takes an idle illusion from the
 * pool and freezes it in the current pose at this transform. Illusions deactivate themselves,
 * which returns them to the pool, and the pool grows on demand up to maxInstance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class SkinnedMeshGhostShadow : MonoBehaviour
    {
        [SerializeField] bool isActive;
        public GameObject illusionPrefab;
        public int maxInstance = 5;
        public int initInstance;
        public float delaySpawn;
        public float timeLife;
        List<SkinnedMeshIllusion> pool = new List<SkinnedMeshIllusion>();
        SkinnedMeshIllusion tempIllusion;
        float elapse;
        IAnimation anim;
        public void OnAwake(IAnimation anim)
        {
            this.anim = anim;
            InitPool();
            // Disabling stops FixedUpdate until Enable(true) is called.
            enabled = false;
        }

        public void Enable(bool isEnable)
        {
            isActive = isEnable;
            elapse = 0;
            enabled = isEnable;
        }

        void InitPool()
        {
            SkinnedMeshIllusion child = null;
            for (int i = 0; i < initInstance; i++)
            {
                child = Instantiate(illusionPrefab).GetComponent<SkinnedMeshIllusion>();
                child.Init(timeLife);
                pool.Add(child);
            }
        }

        private void FixedUpdate()
        {
            if (isActive == false)
                return;
            elapse += Time.fixedDeltaTime;
            if (elapse > delaySpawn)
            {
                CallAnIllution();
                // Resetting to zero rather than subtracting delaySpawn rounds the spawn period up
                // to whole physics steps.
                elapse = 0;
            }
        }

        void CallAnIllution()
        {
            tempIllusion = GetAnIllusion();
            // Null when every pooled illusion is active and the pool has reached maxInstance, so
            // this step spawns nothing.
            if (tempIllusion == null)
                return;
            var playingHashAnim = anim.PlayingHashAnim;
            var time = anim.AnimHashTime(playingHashAnim);
            tempIllusion.SetActive(transform, playingHashAnim, time);
        }

        SkinnedMeshIllusion GetAnIllusion()
        {
            SkinnedMeshIllusion result = null;
            for (int i = 0; i < pool.Count; i++)
            {
                if (!pool[i].gameObject.activeInHierarchy)
                {
                    result = pool[i];
                    break;
                }
            }
            if (result == null && CanGenerateMore())
            {
                return SpawnMoreIllusion();
            }
            return result;
        }

        bool CanGenerateMore()
        {
            // maxInstance counts the prebuilt illusions too, so if initInstance is larger the pool
            // never grows.
            return pool.Count < maxInstance;
        }

        SkinnedMeshIllusion SpawnMoreIllusion()
        {
            SkinnedMeshIllusion child = Instantiate(illusionPrefab).GetComponent<SkinnedMeshIllusion>();
            child.Init(timeLife);
            pool.Add(child);
            return child;
        }
    }
}
