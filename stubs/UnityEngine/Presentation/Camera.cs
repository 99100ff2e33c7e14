// Stand-in for UnityEngine's Camera (engine not available here): renders nothing; Camera.main is the first enabled camera.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> enabledCameras = new List<Camera>();

        static Camera()
        {
            Host.Resetting += () => enabledCameras.Clear();
        }

        // The first camera enabled (on an active object) that is still enabled; its tag is not
        // checked. Null when there is none.
        public static Camera main
        {
            get
            {
                foreach (Camera camera in enabledCameras)
                {
                    if (camera != null)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        private void OnEnable()
        {
            if (!enabledCameras.Contains(this))
            {
                enabledCameras.Add(this);
            }
        }

        private void OnDisable()
        {
            enabledCameras.Remove(this);
        }

        private void OnDestroy()
        {
            enabledCameras.Remove(this);
        }
    }
}
