// Stand-in for ProCamera2D's ProCamera2D and CameraTarget (library not available here): the camera holds its targets; it does not move.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f;
        public float TargetInfluenceV = 1f;
        public Vector2 TargetOffset;
    }

    public class ProCamera2D : PC2DSingleton<ProCamera2D>
    {
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        // The duration of the blend in of the new target is not modelled: it counts at once.
        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            CameraTarget target = new CameraTarget
            {
                TargetTransform = targetTransform,
                TargetInfluenceH = targetInfluenceH,
                TargetInfluenceV = targetInfluenceV,
                TargetOffset = targetOffset
            };
            CameraTargets.Add(target);
            return target;
        }

        public void RemoveAllCameraTargets(float duration = 0f)
        {
            CameraTargets.Clear();
        }
    }

    // The singleton part of ProCamera2D and ProCamera2DShake: Instance is the last one that woke
    // or was enabled, until it is destroyed.
    public abstract class PC2DSingleton<T> : MonoBehaviour where T : PC2DSingleton<T>
    {
        private static T instance;

        static PC2DSingleton()
        {
            Host.Resetting += () => instance = null;
        }

        public static T Instance
        {
            get { return instance; }
        }

        private void Awake()
        {
            instance = (T)this;
        }

        private void OnEnable()
        {
            instance = (T)this;
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
