/*
 * Implemented by objects that can produce a loot item at a given position.
 */
using UnityEngine;

namespace SYTENEX.Gameplay.Loot
{
	public interface ILootableObject 
	{
		void GenerateLootItem(Vector3 atPosition);
	}
}
