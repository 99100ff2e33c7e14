/*
 * A constraint is an IUpdatable with an Order that places it among skeleton updates.
 */
namespace Spine {
	public interface IConstraint : IUpdatable {
		int Order { get; }
	}
}
