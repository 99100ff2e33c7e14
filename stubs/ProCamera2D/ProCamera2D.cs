// Stand-in for ProCamera2D's ProCamera2D, CameraTarget and BasePC2D (library not available here): the camera holds its targets; it does not move.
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

    // Instance is the last one that woke or was enabled, until it is destroyed.
    public class ProCamera2D : MonoBehaviour
    {
        private static ProCamera2D instance;

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        static ProCamera2D()
        {
            Host.Resetting += () => instance = null;
        }

        public static ProCamera2D Instance
        {
            get { return instance; }
        }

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

        private void Awake()
        {
            instance = this;
        }

        private void OnEnable()
        {
            instance = this;
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }

    public class BasePC2D : MonoBehaviour
    {
    }
}
