/*
 * A row that shows a weapon stat's title with its before and after values, each written as given
 * into one of three serialized Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatWeaponDisplayComponent : MonoBehaviour
{
	[SerializeField]
	private Text statTitleTxt;

	[SerializeField]
	private Text statBeforeTxt;

	[SerializeField]
	private Text statAfterTxt;

	public void SetContent(string title, string statBefore, string statAfter)
	{
		this.statTitleTxt.text = title;
		this.statBeforeTxt.text = statBefore;
		this.statAfterTxt.text = statAfter;
	}
}
