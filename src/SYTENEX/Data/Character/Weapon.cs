/*
 * Serializable per-weapon state: level, star, id, availability, a skill-level map and a status
 * list. Plain getters and setters expose these values, and the write-only Value property copies
 * another weapon into this one.
 */
using System;
using System.Collections.Generic;

namespace SYTENEX.Data.Character
{
    [Serializable]
    public class Weapon
    {
        private int star;
        private int level;
        private int weaponId;
        private bool isAvailable;
        /// <summary>
        /// The getter hands out this live dictionary, so callers who change it change this weapon's
        /// state directly.
        /// </summary>
        private Dictionary<int, int> skillLevel = new Dictionary<int, int>();
        private List<int> weaponIdStatus = new List<int>();

        public Weapon()
        {
        }

        public bool IsAvailable
        {
            get { return isAvailable; }
            set { isAvailable = value; }
        }

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public int WeaponId
        {
            get { return weaponId; }
            set { weaponId = value; }
        }

        public Dictionary<int, int> SkillLevel
        {
            get { return skillLevel; }
            set { skillLevel = value; }
        }

        /// <summary>
        /// Copies instead of sharing: both collections are rebuilt, so later edits to the source do
        /// not reach this weapon. A null collection on the source keeps this weapon's current one
        /// rather than clearing it.
        /// </summary>
        public Weapon Value
        {
            set
            {
                weaponId = value.WeaponId;
                isAvailable = value.IsAvailable;
                level = value.Level;
                star = value.Star;
                if (value.WeaponIdStatus != null)
                {
                    weaponIdStatus = new List<int>(value.WeaponIdStatus);
                }
                if (value.SkillLevel != null)
                {
                    skillLevel = new Dictionary<int, int>();
                    foreach (var skill in value.SkillLevel)
                    {
                        skillLevel.Add(skill.Key, skill.Value);
                    }
                }
            }
        }

        public int Star
        {
            get => star;
            set => star = value;
        }

        public List<int> WeaponIdStatus
        {
            get => weaponIdStatus;
            set => weaponIdStatus = value;
        }
    }
}
