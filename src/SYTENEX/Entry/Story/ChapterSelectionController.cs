/*
 * Shows or hides the chapter selection panel by toggling its whole game object.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
namespace SYTENEX.Entry.Story
{
	public class ChapterSelectionController : MonoBehaviour
	{
		public void SetActive(bool isActive)
		{
			this.gameObject.SetActive(isActive);
		}
	}
}
