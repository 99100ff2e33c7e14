// Stand-in for ProCamera2D's ProCamera2DShake and ShakePreset (library not available here): a shake is recorded, the camera does not move.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DShake : PC2DSingleton<ProCamera2DShake>
    {
        public struct ShakeRecord
        {
            public float Duration;
            public Vector2 Strength;
            public int Vibrato;
            public float Randomness;
            public float InitialAngle;
            public Vector3 Rotation;
            public float Smoothness;
            public bool IgnoreTimeScale;
        }

        public List<ShakePreset> ShakePresets = new List<ShakePreset>();

        // Every shake asked for, oldest first.
        [System.NonSerialized]
        public List<ShakeRecord> Shakes = new List<ShakeRecord>();

        public void Shake(float duration, Vector2 strength, int vibrato = 10, float randomness = 0.1f, float initialAngle = -1f, Vector3 rotation = default(Vector3), float smoothness = 0.1f, bool ignoreTimeScale = false)
        {
            Shakes.Add(new ShakeRecord
            {
                Duration = duration,
                Strength = strength,
                Vibrato = vibrato,
                Randomness = randomness,
                InitialAngle = initialAngle,
                Rotation = rotation,
                Smoothness = smoothness,
                IgnoreTimeScale = ignoreTimeScale
            });
        }
    }

    // Strength is a Vector3 in the version the game uses; Shake takes it as a Vector2.
    public class ShakePreset : ScriptableObject
    {
        public Vector3 Strength;
        public float Duration;
        public int Vibrato = 10;
        public float Randomness = 0.1f;
        public float InitialAngle = -1f;
        public Vector3 Rotation;
        public float Smoothness = 0.1f;
        public bool IgnoreTimeScale;
    }
}
