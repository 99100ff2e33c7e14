/*
 * Callback signature for any event that concerns a single SegmentItem.
 */
using UnityEngine;
using SYTENEX.Segment;

namespace SYTENEX.Gameplay
{
	public delegate void SegmentItemEvent(SegmentItem item);
}
