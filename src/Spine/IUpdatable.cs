/*
 * Anything the Spine skeleton updates through one parameterless Update call.
 */
namespace Spine {
	public interface IUpdatable {
		void Update ();
	}
}
