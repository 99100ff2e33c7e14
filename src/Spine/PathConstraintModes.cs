/*
 * Path constraint settings for measuring position and spacing and for rotating bones.
 */
namespace Spine {
	public enum PositionMode {
		Fixed,
		Percent
	}

	public enum SpacingMode {
		Length,
		Fixed,
		Percent
	}

	public enum RotateMode {
		Tangent,
		Chain,
		ChainScale
	}
}
