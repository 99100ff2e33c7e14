/*
 * Spine component interfaces. ISkeletonAnimation raises UpdateLocal, UpdateWorld and
 * UpdateComplete, passing the animated component to each handler. The others expose an
 * AnimationState, a SkeletonDataAsset or a Skeleton.
 */
namespace Spine.Unity {
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);

	public interface ISkeletonAnimation {
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;
		Skeleton Skeleton { get; }
	}

	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}

	public interface ISkeletonComponent {
		SkeletonDataAsset SkeletonDataAsset { get; }
		Skeleton Skeleton { get; }
	}

	public interface ISkeletonDataAssetComponent {
		SkeletonDataAsset SkeletonDataAsset { get; }
	}
}
