/*
 * Contract for a map segment whose one declared duty is spawning its objects.
 */
using UnityEngine;

namespace SYTENEX.MapStage
{
	public interface ISegment
	{
		void SpawnObjects();
	}
}
