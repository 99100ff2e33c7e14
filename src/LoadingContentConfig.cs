/*
 * Looks up the loading-screen content for a type by scanning the list in order; the first entry
 * whose type matches wins, and defaultLoadingContent is returned when none does.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadingContentConfig : ScriptableObject
{
	[SerializeField] private LoadingContent defaultLoadingContent;
	[SerializeField] private List<LoadingContent> loadingContents;
 
	public LoadingContent GetLoadingContent(LoadingContentType type)
	{
		for (int i = 0; i < loadingContents.Count; i++)
		{
			if (loadingContents[i].type == type)
			{
				return loadingContents[i];
			}
		}

		return defaultLoadingContent;
	}
}
