/*
 * Ways a Spine attachment is blended when rendered; Normal, value 0, is the default.
 */
namespace Spine {
	public enum BlendMode {
		Normal,
		Additive,
		Multiply,
		Screen
	}
}
