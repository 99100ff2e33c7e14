/*
 * Selects between the chapter and mission views of the story entry.
 */
using UnityEngine;

namespace SYTENEX.Entry.Story
{
	public enum StoryPanel
	{
		Chapter,
		Mission
	}
}
