// Stand-in for spine-csharp's SkeletonData, Skeleton, AnimationStateData and AtlasPage (runtime not available here): the data is the list of animations; there are no bones.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        public List<Animation> Animations { get; } = new List<Animation>();

        // Null when there is no animation of that name.
        public Animation FindAnimation(string animationName)
        {
            if (animationName == null)
            {
                throw new ArgumentNullException(nameof(animationName));
            }
            foreach (Animation animation in Animations)
            {
                if (animation.Name == animationName)
                {
                    return animation;
                }
            }
            return null;
        }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            Data = data;
        }

        public SkeletonData Data { get; }

        // No bones or slots here, so there is no pose to reset.
        public void SetToSetupPose()
        {
        }
    }

    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData)
        {
            if (skeletonData == null)
            {
                throw new ArgumentNullException(nameof(skeletonData));
            }
            SkeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get; }
    }

    // Only named by TextureLoader: no atlas is read here.
    public class AtlasPage
    {
    }
}
