namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// Mission target of enemies killed and the count so far.
    /// </summary>
    public class KillView : MissionCounterView
    {
        public void ShowTargetKills(int targetKills)
        {
            ShowTarget(targetKills);
        }

        public void UpdateKillsView(int kills, int targetKills)
        {
            ShowProgress(kills, targetKills);
        }
    }
}
