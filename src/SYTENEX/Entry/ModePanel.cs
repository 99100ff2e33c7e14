/*
 * Entry panels that can be open; None, value 0, is the default.
 */
using UnityEngine;

namespace SYTENEX.Entry
{
	public enum ModePanel
	{
		None,
		Story,
		Tower,
		Character,
		Inventory
	}
}
