namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// Mission target of souls collected and the count so far.
    /// </summary>
    public class SoulView : MissionCounterView
    {
        public void ShowTargetSoul(int targetSoul)
        {
            ShowTarget(targetSoul);
        }

        public void UpdateMissionSoulView(int collectedSoul, int targetSoul)
        {
            ShowProgress(collectedSoul, targetSoul);
        }
    }
}
