/*
 * Lets an object receive an ISkill through DefineSkill and then impact IImpactableObject targets.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
	public interface ISkillImpactor 
	{  
		void DefineSkill(ISkill iSkill);		
		void ImpactOnTarget (IImpactableObject target);
	}
}
