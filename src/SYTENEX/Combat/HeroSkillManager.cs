using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Combat
{
	/// <summary>
	/// Chooses the hero's attack and skill lists by the configured weapon type before the base
	/// manager wakes them. For Spear, each list is rebuilt from the spear lists set in the
	/// inspector; any other weapon type keeps the lists the base class already holds. Per-frame
	/// updates are a no-op, and readiness is also passed on to the darts skill.
	/// </summary>
	public class HeroSkillManager: CharacterSkillManager
    {
        [SerializeField] protected List<CharacterSkill> spearSkills = new List<CharacterSkill>();
        [SerializeField] protected List<CharacterSkill> spearAttacks = new List<CharacterSkill>();

        protected override void AwakeBaseAttacks()
        {
            WeaponType weaponType = ScriptableObjectData.GameplayConfig.WeaponType;
            switch (weaponType)
            {
                case WeaponType.Spear:
                    // A new list is built instead of assigning spearAttacks directly, so later
                    // changes to characterAttacks do not alter the serialized inspector list.
                    characterAttacks = new List<CharacterSkill>();
                    for (int i = 0; i < spearAttacks.Count; i++)
                    {
                        characterAttacks.Add(spearAttacks[i]);
                    }

                    break;
            }
            // Runs after the replacement so the base wakes whichever list was chosen.
            base.AwakeBaseAttacks();
        }

        protected override void AwakeSkills()
        {

            WeaponType weaponType = ScriptableObjectData.GameplayConfig.WeaponType;
            switch (weaponType)
            {
                case WeaponType.Spear:
                    characterSkills = new List<CharacterSkill>();
                    for (int i = 0; i < spearSkills.Count; i++)
                    {
                        characterSkills.Add(spearSkills[i]);
                    }

                    break;
            }
            base.AwakeSkills();
        }

        public override void UpdateComponent(float deltaTime)
        {
            
        }
        
        public override void OnReady()
        {
            base.OnReady();

            // The darts skill gets its ready call here, after the base manager's own handling.
            dartsSkill.OnReady();
        }

    }
}
