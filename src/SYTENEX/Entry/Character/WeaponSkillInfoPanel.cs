/*
 * Displays a weapon skill's icon, name and description by writing the three supplied values
 * directly into its serialized Image and Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Entry.Character
{
	public class WeaponSkillInfoPanel : MonoBehaviour
	{
		[SerializeField]
		private Image imgSkillIcon;

		[SerializeField]
		private Text txtSkillName;

		[SerializeField]
		private Text txtSkillDesc;

		public void ShowWeaponSkillInfo(Sprite skillIcon, string skillName, string skillDesc)
		{
			this.imgSkillIcon.sprite = skillIcon;
			this.txtSkillName.text = skillName;
			this.txtSkillDesc.text = skillDesc;
		}
	}
}
