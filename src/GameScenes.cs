/// <summary>
/// Names of the level scenes loaded on top of the Gameplay scene.
/// </summary>
public static class GameScenes
{
    private const string CAMPAIGN_LEVEL_FORMAT = "Chapter{0}_Stage{1}";

    /// <summary>
    /// Chapter 1, mission 6 is the scene "Chapter1_Stage6".
    /// </summary>
    public static string GetCampaignLevel(int chapterId, int missionId)
    {
        return string.Format(CAMPAIGN_LEVEL_FORMAT, chapterId, missionId);
    }
}
