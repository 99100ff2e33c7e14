// Stand-in for UnityEngine's ParticleSystem (engine not available here): no particles; it records whether it was played.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // True from Play until Stop.
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
