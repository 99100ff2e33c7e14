namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// Mission target of tokens collected and the count so far.
    /// </summary>
    public class TokenView : MissionCounterView
    {
        public void ShowTargetToken(int targetToken)
        {
            ShowTarget(targetToken);
        }

        public void UpdateMissionTokenView(int collectedToken, int targetToken)
        {
            ShowProgress(collectedToken, targetToken);
        }
    }
}
