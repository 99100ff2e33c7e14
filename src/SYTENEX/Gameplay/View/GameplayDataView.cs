/*
 * A front for the in-game HUD sub-views (time, life, health, soul, token, kills, loot) that
 * forwards each update to the matching view. UpdateViewOnStart sets the timer, then enables and
 * fills the views named by the mission's targets. The other Update methods refresh single values
 * afterwards.
 */
using System.Collections.Generic;
using SYTENEX.Data;
using SYTENEX.Mission;
using UnityEngine;

namespace SYTENEX.Gameplay.View
{
    public class GameplayDataView : MonoBehaviour
    {
        [SerializeField] private TimeView timeView;
        [SerializeField] private LifeView lifeView;
        [SerializeField] private HealthView healthView;
        [SerializeField] private SoulView soulView;
        [SerializeField] private TokenView tokenView;
        [SerializeField] private KillView killView;
        [SerializeField] private CollectedGoldView lootItemsView;

        public void UpdateViewOnStart(GameplayModel data)
        {
            // The timer value is set whatever the targets are, but its view is enabled only by a
            // Time target.
            timeView.UpdateGameTimer(data.TimePassInsec);
            // Views whose target type does not appear keep their current active state. For
            // example, Kills and Token targets enable the kill and token views and leave the soul
            // view untouched.
            foreach (MissionTarget missionTarget in data.MissionTargets)
            {
                switch (missionTarget.Type)
                {
                    case TargetType.None:
                        break;
                    case TargetType.Time:
                        timeView.EnableView(true);
                        timeView.ShowTimeTarget(data.TargetTimeInSec);
                        break;
                    case TargetType.Kills:
                        killView.ShowTargetKills(data.TargetKills);
                        killView.EnableView(true);
                        break;
                    case TargetType.Soul:
                        soulView.EnableView(true);
                        soulView.UpdateMissionSoulView(data.CollectedSoul, data.TargetSoul);
                        break;
                    case TargetType.Token:
                        tokenView.EnableView(true);
                        tokenView.ShowTargetToken(data.TargetToken);
                        // Shows the goal first, then the collected count against it.
                        UpdateMissionTokenView(data.CollectedToken, data.TargetToken);
                        break;
                    // LifeUsed only refreshes the life count; it enables no view.
                    case TargetType.LifeUsed:
                       UpdatePlayerLifeView(data.RegistedPlayerLife);
                        break;
                    default:
                        // Any target type not handled above stops setup with an exception.
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }

        public void UpdateMissionSoulView(int collectedSoul, int targetSoul)
        {
            soulView.UpdateMissionSoulView(collectedSoul, targetSoul);
        }

        public void UpdateMissionTokenView(int collectedToken, int targetToken)
        {
            tokenView.UpdateMissionTokenView(collectedToken,targetToken);
        }

        public void UpdateKillsView(int kills, int targetKills)
        {
            killView.UpdateKillsView(kills,targetKills);
        }

        
        public void UpdateGameTimer(int timePassInSec)
        {
            timeView.UpdateGameTimer(timePassInSec);
        }

        public void EnableView(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }

        public void UpdatePlayerHealthView(float currentHealth, float maxHealth)
        {
            healthView.UpdatePlayerHealthView(currentHealth,maxHealth);
        }

        public void UpdatePlayerLifeView(int lifeLeft)
        {
            lifeView.UpdatePlayerLifeView(lifeLeft);
        }

        public void UpdateLootItemsView(List<AssetStruct> lootItems)
        {
            lootItemsView.UpdateLootItemsView(lootItems);
        }
    }
}
