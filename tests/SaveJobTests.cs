using System;
using System.IO;
using System.Linq;
using SYTENEX.Data;
using SYTENEX.Data.Quest;
using Xunit;

public class SaveJobTests : EngineTest
{
    private string[] SavedFiles()
    {
        return Directory.GetFiles(saveFolder).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal).ToArray();
    }

    [Fact]
    public void EveryPlayerFileIsWrittenAndReadBackByAFreshDataManager()
    {
        DateTime now = DateTime.Now;
        DataManager data = DataManager.Instance;
        data.PlayerResourceManager.GainAsset(new AssetStruct(AssetType.Asset, ResourceConfig.GOLD_ID, 234));
        data.PlayerSettingManager.IsMuteMusic = true;
        data.UserManager.IsRated = true;
        data.StoryDataManager.RecordStagePoint(1, 1, 3);
        data.TowerDataManager.AchieveTowerLevel(4);
        data.RewardDataManager.ClaimDailyReward(1, now);
        data.SubscribeIAPDataManager.UnlockSubscribeItem("christmas2018");
        data.DailyQuestManager.GainQuestProcess(QuestId.KillEnemy, 7);
        data.SkinCharDataManager.UnlockCostume(0, 1);
        int hpLevel = data.HeroDataManager.GetPropertyLevel(BaseStatProperty.HP, 0) + 1;
        data.HeroDataManager.LevelUpProperty(BaseStatProperty.HP, 0);
        int swordLevel = data.WeaponDataManager.GetWeapon(WeaponType.Sword).Level + 1;
        data.WeaponDataManager.UpgradeLevel(WeaponType.Sword);
        Assert.Equal(new[]
        {
            "CharacterData.binary", "DailyQuestData.binary", "PlayerResource.binary", "RewardData.binary", "SettingData.binary",
            "SkinChatacterData.binary", "StoryData.binary", "SubscribeIAPData.binary", "TowerData.binary", "UserData.binary",
            "WeaponDataNew.binary"
        }, SavedFiles());

        Restart();
        data = DataManager.Instance;
        // The starting resources of the first launch are not granted again.
        Assert.Equal(1000 + 234, data.PlayerResourceManager.GetAsset(AssetType.Asset, ResourceConfig.GOLD_ID));
        Assert.Equal(50, data.PlayerResourceManager.GetAsset(AssetType.Asset, ResourceConfig.GEM_ID));
        Assert.True(data.PlayerSettingManager.IsMuteMusic);
        Assert.False(data.PlayerSettingManager.IsMuteSound);
        Assert.True(data.UserManager.IsRated);
        Assert.Equal(3, data.StoryDataManager.GetStagePoint(1, 1));
        Assert.Equal(4, data.TowerDataManager.FirstClearHighestLevel);
        Assert.Equal(1, data.RewardDataManager.LastDailyRewardDay);
        Assert.False(data.RewardDataManager.IsPassedTheDailyRewardDay(now));
        Assert.True(data.SubscribeIAPDataManager.GetSubscribeIapItem("christmas2018").IsUnlocked);
        Assert.Equal(7, data.DailyQuestManager.GetQuestProcess(QuestId.KillEnemy));
        Assert.True(data.SkinCharDataManager.IsCostumeUnlocked(0, 1));
        Assert.Equal(hpLevel, data.HeroDataManager.GetPropertyLevel(BaseStatProperty.HP, 0));
        Assert.Equal(swordLevel, data.WeaponDataManager.GetWeapon(WeaponType.Sword).Level);
        CombatFixtures.AssertNoException();
    }

    [Fact]
    public void UnreadableFileIsReplacedByDefaultsThatAreSavedAndReadBackLater()
    {
        DataManager.Instance.PlayerResourceManager.GainAsset(new AssetStruct(AssetType.Asset, ResourceConfig.GOLD_ID, 500));
        DataManager.Instance.UserManager.IsRated = true;
        string resourceFile = Path.Combine(saveFolder, "PlayerResource.binary");
        string userFile = Path.Combine(saveFolder, "UserData.binary");
        File.WriteAllBytes(resourceFile, Enumerable.Repeat((byte)0x5A, 4096).ToArray());
        File.WriteAllText(userFile, "not a save file");

        Restart();
        PlayerResourceManager resources = DataManager.Instance.PlayerResourceManager;
        Assert.Equal(1000, resources.GetAsset(AssetType.Asset, ResourceConfig.GOLD_ID));
        Assert.False(DataManager.Instance.UserManager.IsRated);
        // The defaults overwrite the start of the longer broken file.
        resources.GainAsset(new AssetStruct(AssetType.Asset, ResourceConfig.GOLD_ID, 5));

        Restart();
        Assert.Equal(1005, DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, ResourceConfig.GOLD_ID));
        Assert.Equal(50, DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, ResourceConfig.GEM_ID));
        CombatFixtures.AssertNoException();
    }
}
