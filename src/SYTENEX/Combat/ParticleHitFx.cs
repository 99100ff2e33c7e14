/*
 * Creates one particle effect from the prefab as a child at localPos on start, and replays it on
 * every hit whatever the priority.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class ParticleHitFx : HitFx
    {
        protected ParticleSystem fxHit;
        [SerializeField] protected Vector3 localPos = Vector3.zero;

        protected override void InitFx()
        {
            var fx = Instantiate(fxPrefab);
            var fxTrans = fx.transform;
            fxTrans.SetParent(this.transform);
            fxTrans.localPosition = localPos;

            // GetComponent runs on the root object, so the prefab root must carry the
            // ParticleSystem.
            fxHit = fx.GetComponent<ParticleSystem>();
        }

        public override void PlayFx(int priority)
        {
            base.PlayFx(priority);
            fxHit.Play();
        }
    }
}
