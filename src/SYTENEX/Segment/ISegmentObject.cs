/*
 * Segment object contract: reports its SegmentObjectType and receives spawn, activation and impact
 * calls.
 */
using UnityEngine;

namespace SYTENEX.Segment
{
	public interface ISegmentObject 
	{
		SegmentObjectType Type {get;}
		void Spawn();
		void OnActive();
		void OnImpact();
	}
}
