/*
 * Animation mixing: whether a timeline mixes in or out, and which pose it blends from.
 */
namespace Spine {
	public enum MixDirection {
		In,
		Out
	}

	public enum MixPose {
		Setup,
		Current,
		CurrentLayered
	}
}
