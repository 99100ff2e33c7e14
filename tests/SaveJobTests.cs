/*
 * Checks that player progress survives a restart of the data layer. Each test changes state
 * through DataManager's sub-managers, calls Restart, and then reads DataManager.Instance again to
 * see what was loaded from saveFolder. The cases are: the full set of save files; files filled
 * with bytes that cannot be read; files held open by another handle while the game starts; and
 * files written through a BinaryFormatter surrogate that leaves out one field, as an older layout
 * would. Every test ends with CombatFixtures.AssertNoException, so a load must also finish without
 * a recorded exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SYTENEX.Data;
using SYTENEX.Data.Quest;
using SYTENEX.Data.Story;
using Xunit;

public class SaveJobTests : EngineTest
{
    /// <summary>
    /// Returns bare file names in saveFolder sorted by ordinal comparison, so the expected array
    /// can be compared element by element whatever order the file system lists them in.
    /// </summary>
    private string[] SavedFiles()
    {
        return Directory.GetFiles(saveFolder).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal).ToArray();
    }

    [Fact]
    public void EveryPlayerFileIsWrittenAndReadBackByAFreshDataManager()
    {
        // Taken once, so the daily claim and the later IsPassedTheDailyRewardDay check use the
        // same instant; a second DateTime.Now could fall past midnight between them.
        DateTime now = DateTime.Now;
        DataManager data = DataManager.Instance;
        data.PlayerResourceManager.GainAsset(new AssetStruct(AssetType.Asset, ResourceConfig.GOLD_ID, 234));
        data.PlayerSettingManager.IsMuteMusic = true;
        data.UserManager.IsRated = true;
        data.StoryDataManager.RecordStagePoint(1, 1, 3);
        data.StoryDataManager.RecordStagePoint(2, 1, 2);
        data.TowerDataManager.AchieveTowerLevel(4);
        data.RewardDataManager.ClaimDailyReward(1, now);
        data.SubscribeIAPDataManager.UnlockSubscribeItem("christmas2018");
        data.DailyQuestManager.GainQuestProcess(QuestId.KillEnemy, 7);
        data.SkinCharDataManager.UnlockCostume(0, 1);
        // The expected level is read before the level-up, so the check after Restart holds
        // whatever level the hero starts at; the sword below is handled the same way.
        int hpLevel = data.HeroDataManager.GetPropertyLevel(BaseStatProperty.HP, 0) + 1;
        data.HeroDataManager.LevelUpProperty(BaseStatProperty.HP, 0);
        int swordLevel = data.WeaponDataManager.GetWeapon(WeaponType.Sword).Level + 1;
        data.WeaponDataManager.UpgradeLevel(WeaponType.Sword);
        // Eleven names, one for each manager changed above, are expected on disk already, before
        // any restart.
        Assert.Equal(new[]
        {
            "CharacterData.binary", "DailyQuestData.binary", "PlayerResource.binary", "RewardData.binary", "SettingData.binary",
            "SkinChatacterData.binary", "StoryData.binary", "SubscribeIAPData.binary", "TowerData.binary", "UserData.binary",
            "WeaponDataNew.binary"
        }, SavedFiles());

        Restart();
        // The old reference is replaced because the assertions must read from the instance built
        // by the restart.
        data = DataManager.Instance;
        // The starting resources of the first launch are not granted again.
        Assert.Equal(1000 + 234, data.PlayerResourceManager.GetAsset(AssetType.Asset, ResourceConfig.GOLD_ID));
        // Gems were never touched, so the 50 granted at first launch is read back unchanged.
        Assert.Equal(50, data.PlayerResourceManager.GetAsset(AssetType.Asset, ResourceConfig.GEM_ID));
        Assert.True(data.PlayerSettingManager.IsMuteMusic);
        // IsMuteSound keeps its default while IsMuteMusic is true, so the two flags are stored
        // apart.
        Assert.False(data.PlayerSettingManager.IsMuteSound);
        Assert.True(data.UserManager.IsRated);
        Assert.Equal(3, data.StoryDataManager.GetStagePoint(1, 1));
        // Stars of both playable chapters count in the total.
        Assert.Equal(3 + 2, data.StoryDataManager.GetTotalChapterPoint());
        Assert.Equal(4, data.TowerDataManager.FirstClearHighestLevel);
        // The claimed day number survives, and with the same now the day has not passed, so the
        // claim's time was kept too.
        Assert.Equal(1, data.RewardDataManager.LastDailyRewardDay);
        Assert.False(data.RewardDataManager.IsPassedTheDailyRewardDay(now));
        Assert.True(data.SubscribeIAPDataManager.GetSubscribeIapItem("christmas2018").IsUnlocked);
        Assert.Equal(7, data.DailyQuestManager.GetQuestProcess(QuestId.KillEnemy));
        Assert.True(data.SkinCharDataManager.IsCostumeUnlocked(0, 1));
        // The count is 2 although only costume 1 was unlocked here, so hero 0 is expected to hold
        // another costume from the start.
        Assert.Equal(2, data.SkinCharDataManager.GetUnlockedHeroCostume(0).Count);
        // A hero with no skin unlocked yet has none.
        Assert.Empty(data.SkinCharDataManager.GetUnlockedHeroCostume(1));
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
        // The resource file gets bytes that are not a serialized object and the user file gets
        // plain text, so both loads fail while reading rather than because a file is missing.
        File.WriteAllBytes(resourceFile, Enumerable.Repeat((byte)0x5A, 4096).ToArray());
        File.WriteAllText(userFile, "not a save file");

        Restart();
        PlayerResourceManager resources = DataManager.Instance.PlayerResourceManager;
        // Gold falls back to the 1000 start, dropping the 500 gained, and IsRated to false: a
        // broken file yields the first-launch defaults instead of an error.
        Assert.Equal(1000, resources.GetAsset(AssetType.Asset, ResourceConfig.GOLD_ID));
        Assert.False(DataManager.Instance.UserManager.IsRated);
        // The defaults overwrite the start of the longer broken file.
        resources.GainAsset(new AssetStruct(AssetType.Asset, ResourceConfig.GOLD_ID, 5));

        Restart();
        // 1000 + 5 = 1005: the defaults plus the gain were written over the broken bytes and read
        // back, and gems still hold their starting 50.
        Assert.Equal(1005, DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, ResourceConfig.GOLD_ID));
        Assert.Equal(50, DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, ResourceConfig.GEM_ID));
        CombatFixtures.AssertNoException();
    }

    [Fact]
    public void HeroAndWeaponProgressOutlivesAStartThatCannotReadTheirFiles()
    {
        DataManager data = DataManager.Instance;
        // Read before the upgrade, so swordLevel is the default the run with held files must fall
        // back to.
        int swordLevel = data.WeaponDataManager.GetWeapon(WeaponType.Sword).Level;
        data.HeroDataManager.LevelUpProperty(BaseStatProperty.HP, 0);
        data.WeaponDataManager.UpgradeLevel(WeaponType.Sword);
        string heroFile = Path.Combine(saveFolder, "CharacterData.binary");
        string weaponFile = Path.Combine(saveFolder, "WeaponDataNew.binary");

        // Another program holds both files while the game starts: this run plays on defaults.
        Restart();
        // Restart comes before these handles open, yet defaults are expected inside the block, so
        // hero and weapon data are read on first use, here while both files are held with
        // read-only sharing.
        using (File.Open(heroFile, FileMode.Open, FileAccess.Read, FileShare.Read))
        using (File.Open(weaponFile, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            // HP level 0 is the default; the level-up made earlier is not seen while the file is
            // held.
            Assert.Equal(0, DataManager.Instance.HeroDataManager.GetPropertyLevel(BaseStatProperty.HP, 0));
            Assert.Equal(swordLevel, DataManager.Instance.WeaponDataManager.GetWeapon(WeaponType.Sword).Level);
        }

        // The next start reads the progress again.
        Restart();
        // The run with held files did not overwrite the saves: once the handles close, HP level 1
        // and the upgraded sword come back.
        Assert.Equal(1, DataManager.Instance.HeroDataManager.GetPropertyLevel(BaseStatProperty.HP, 0));
        Assert.Equal(swordLevel + 1, DataManager.Instance.WeaponDataManager.GetWeapon(WeaponType.Sword).Level);

        // Files this version cannot read are kept as they are, not replaced by the defaults.
        Restart();
        // Written after Restart but before either manager is touched, so this text is what their
        // load finds.
        File.WriteAllText(heroFile, "written by another version");
        File.WriteAllText(weaponFile, "written by another version");
        Assert.Equal(0, DataManager.Instance.HeroDataManager.GetPropertyLevel(BaseStatProperty.HP, 0));
        Assert.Equal(swordLevel, DataManager.Instance.WeaponDataManager.GetWeapon(WeaponType.Sword).Level);
        Assert.Equal("written by another version", File.ReadAllText(heroFile));
        Assert.Equal("written by another version", File.ReadAllText(weaponFile));
        CombatFixtures.AssertNoException();
    }

    /// <summary>
    /// Writes an object as an older version of the game did: without a field added since.
    /// </summary>
    private sealed class OlderVersion : ISerializationSurrogate
    {
        /// <summary>
        /// Name of the field left out of the written data, compared with FieldInfo.Name.
        /// </summary>
        private readonly string laterField;

        public OlderVersion(string laterField)
        {
            this.laterField = laterField;
        }

        /// <summary>
        /// Adds each instance field, public or non-public, under its own name and declared type,
        /// except the one named laterField, so the stream lacks exactly that member.
        /// </summary>
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.Name != laterField)
                {
                    info.AddValue(field.Name, field.GetValue(obj), field.FieldType);
                }
            }
        }

        /// <summary>
        /// Only serialization goes through this surrogate here, so reading returns the object as
        /// given.
        /// </summary>
        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            return obj;
        }
    }

    /// <summary>
    /// The surrogate is registered for objects of exactly that type wherever they appear in the
    /// graph, so for the story save it strips the field from StoryChapterData objects reached from
    /// the StoryData passed in, while other types serialize normally.
    /// </summary>
    private void WriteOlderSave(string fileName, object data, Type type, string laterField)
    {
        var selector = new SurrogateSelector();
        // StreamingContextStates.All lets the surrogate match whatever context the formatter
        // serializes with.
        selector.AddSurrogate(type, new StreamingContext(StreamingContextStates.All), new OlderVersion(laterField));
        using (FileStream file = File.Create(Path.Combine(saveFolder, fileName)))
        {
            new BinaryFormatter { SurrogateSelector = selector }.Serialize(file, data);
        }
    }

    [Fact]
    public void SavesOfAnOlderVersionLoadAndPlayOn()
    {
        var story = new StoryData();
        // Stage 1-1 gets 3 points, but the surrogate drops stageDataDictionary from each chapter,
        // so the file carries no stage results.
        story.RecordStageData(1, 1, 3);
        WriteOlderSave("StoryData.binary", story, typeof(StoryChapterData), "stageDataDictionary");
        // A weapon save lacking weaponDict; the sword level read below is whatever the manager
        // yields with that field absent.
        WriteOlderSave("WeaponDataNew.binary", new WeaponData(), typeof(WeaponData), "weaponDict");

        StoryDataManager stories = DataManager.Instance.StoryDataManager;
        // Chapter 1 loads with 0 points, not 3: the missing field reads as no recorded stages, and
        // stage 1-1 stays playable.
        Assert.Equal(0, stories.GetChapterPoint(1));
        Assert.True(stories.IsStageAvailable(1, 1));
        stories.RecordStagePoint(1, 1, 2);
        Assert.Equal(2, stories.GetStagePoint(1, 1));
        WeaponDataManager weapons = DataManager.Instance.WeaponDataManager;
        int swordLevel = weapons.GetWeapon(WeaponType.Sword).Level;
        weapons.UpgradeLevel(WeaponType.Sword);

        Restart();
        // 2 points: the result recorded after the older load was saved again in the current layout
        // and read back.
        Assert.Equal(2, DataManager.Instance.StoryDataManager.GetChapterPoint(1));
        Assert.Equal(swordLevel + 1, DataManager.Instance.WeaponDataManager.GetWeapon(WeaponType.Sword).Level);
        CombatFixtures.AssertNoException();
    }
}
