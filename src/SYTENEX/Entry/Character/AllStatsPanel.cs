/*
 * Fills a toggled panel with six stat rows for hero 0. OnToggleClicked flips the open state,
 * rotates the switch button and shows or hides the panel. When opening, it fetches fresh stats and
 * calls ShowStatsContent, which first makes sure the six row objects exist and then writes a name
 * and a value into each.
 */
namespace SYTENEX.Entry.Character {
    using System.Collections.Generic;
    using SYTENEX.Combat;
    using UnityEngine;

    public class AllStatsPanel : MonoBehaviour {
        [SerializeField]
        private RectTransform statPanel;
        [SerializeField]
        private RectTransform btnSwich;

        /// <summary>
        /// Starts false, so the first click opens the panel.
        /// </summary>
        private bool isActive = false;
        [SerializeField]
        private GameObject textStatPrefab;
        private int textIndex = 0;
        /// <summary>
        /// Filled once by ValidateTextStats. ShowStatsContent indexes rows 0 to 5 directly, so the
        /// list must hold at least six.
        /// </summary>
        private List<TextStat> listTextStats = new List<TextStat>();

        public void ShowStatsContent(Stats stats) {
            ValidateTextStats();
            // Row order is fixed: attack, defense, HP, crit rate, crit damage, dodge. If a stat is
            // fractional, the int cast drops the fraction, so 12.9 shows as 12.
            listTextStats[0].ShowStat(SYTENEX.Data.Character.HeroPropertyConfig.GetPropertyShowName( BaseStatProperty.Attack), ((int)stats.atk).ToString());
            listTextStats[1].ShowStat(SYTENEX.Data.Character.HeroPropertyConfig.GetPropertyShowName(BaseStatProperty.Defense), ((int)stats.def).ToString());
            listTextStats[2].ShowStat(SYTENEX.Data.Character.HeroPropertyConfig.GetPropertyShowName(BaseStatProperty.HP), ((int)stats.hp).ToString());
            listTextStats[3].ShowStat(SYTENEX.Data.Character.HeroPropertyConfig.GetPropertyShowName(BaseStatProperty.CritRate), ((int)stats.critChance).ToString());
            listTextStats[4].ShowStat(SYTENEX.Data.Character.HeroPropertyConfig.GetPropertyShowName(BaseStatProperty.CritDamage), ((int)stats.critDamage).ToString());
            listTextStats[5].ShowStat(SYTENEX.Data.Character.HeroPropertyConfig.GetPropertyShowName(BaseStatProperty.Dodge), ((int)stats.dodge).ToString());
        }

        public void OnToggleClicked() {
            isActive = !isActive;
            btnSwich.localEulerAngles = new Vector3(0, 0, isActive ? -90 : 90);
            statPanel.gameObject.SetActive(isActive);

            if (isActive) {
                ShowStatsContent(SYTENEX.Data.DataManager.Instance.HeroDataManager.GetHeroStats(0));
            }

        }

        private void ValidateTextStats() {
            // Rows are built only on the first call, and later calls reuse them.
            if (listTextStats.Count > 0) { return; }

            for (int i = 0; i < 6; i++) {
                listTextStats.Add(GetTextStat());
            }
        }

        private TextStat GetTextStat() {
            GameObject textStat = Instantiate(textStatPrefab);
            TextStat stat = textStat.GetComponent<TextStat>();
            stat.Init(statPanel);

            return stat;
        }

        public void SetActive(bool isActive) {
            this.gameObject.SetActive(isActive);
        }
    }
}
