using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SYTENEX.Common.Pooling;
using SYTENEX.Data;
using SYTENEX.Entry;
using SYTENEX.UI;
using UI.ScreenCover;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static CombatFixtures;

public class CoverJobTests : EngineTest
{
    public CoverJobTests()
    {
        MenuFixtures.FreshRun();
    }

    private static bool Shown<T>() where T : Component
    {
        return MenuUi.Cover<T>().gameObject.activeSelf;
    }

    /// <summary>
    /// A playing source of SoundManager's pool; its first two sources are the music and one-shots.
    /// </summary>
    private static AudioSource PlayingSfx()
    {
        return SoundManager.Instance.GetComponents<AudioSource>().Skip(2).FirstOrDefault(source => source.isPlaying);
    }

    // J22: each static call reaches its cover; back answers the dialogs unless the busy cover is up.
    [Fact]
    public void ScreenCoverShowsEachCoverThroughItsStaticCalls()
    {
        MenuUi.MakeScreenCover();
        MenuUi.GiveAssetSlotPrefab();

        ScreenCover.ShowToast("Saved");
        Assert.Equal("Saved", MenuUi.Toast());
        Host.Run(2.3f);
        Assert.False(Shown<ToastMessage>());

        int accepted = 0, declined = 0;
        ScreenCover.ShowConfirm("Buy?", "100 gems", () => accepted++, () => declined++);
        Assert.Equal(("Buy?", "100 gems"), (TextOf(MenuUi.Cover<ConfirmCover>(), "txtTittle"), TextOf(MenuUi.Cover<ConfirmCover>(), "txtContent")));
        MenuUi.Cover<ConfirmCover>().OnAccept();
        Assert.Equal((1, 0), (accepted, declined));
        Assert.False(Shown<ConfirmCover>());

        bool okay = false;
        ScreenCover.ShowNotify("Done", "Saved", () => okay = true);
        ScreenCover.EnableProcessCover(true);
        Host.Run(2.05f);
        Assert.Equal("Please wait a second.", TextOf(MenuUi.Cover<ProcessCover>(), "messageText"));
        ApplicationHandler.InvokeBack();
        Assert.False(okay);
        ScreenCover.EnableProcessCover(false);
        ApplicationHandler.InvokeBack();
        Assert.True(okay);
        Assert.False(Shown<NotifyCover>() || Shown<ProcessCover>());

        ScreenCover.Instance.SetLoadingTextureType(LoadingContentType.Tower);
        LoadingCover loading = MenuUi.Cover<LoadingCover>();
        Assert.Equal("Tower", Get<Image>(loading, "imageLoading").sprite.name);
        Assert.Equal(ScriptableObjectData.LoadingContentConfig.GetLoadingContent(LoadingContentType.Tower).tipContent, TextOf(loading, "textTip"));
        bool loaded = false;
        ScreenCover.ShowLoading(true, () => loaded = true, 1f);
        Host.Run(0.5f);
        Assert.True(Shown<LoadingCover>() && !loaded);
        Host.Run(1f);
        Assert.True(loaded);
        Host.Run(0.5f);
        Assert.False(Shown<LoadingCover>());

        ScreenCover.ShowClaimRewardsPanel(new List<AssetStruct> { new AssetStruct(AssetType.Asset, 1, 1500), new AssetStruct(AssetType.Item, 7, 2) });
        RectTransform root = Get<RectTransform>(MenuUi.Cover<ClaimRewardsCover>(), "root");
        Assert.Equal(new[] { "1,500", "2" }, root.GetComponentsInChildren<AssetSlotView>().Select(slot => TextOf(slot, "assetValue")));
        Assert.Equal("Reward", PlayingSfx().clip.name);
        ApplicationHandler.InvokeBack();
        Assert.False(Shown<ClaimRewardsCover>());
        Assert.Equal(2, ObjectPooler.Instance.GetComponentsInChildren<AssetSlotView>(true).Length);
        AssertNoException();
    }

    // A new toast cuts the running one off and gets its full time; the loading cover a scene load
    // asks to stay stays until it is taken down, and runs that call's action once faded.
    [Fact]
    public void ANewToastRestartsItsTimeAndAStayingLoadingCoverWaitsToBeTakenDown()
    {
        MenuUi.MakeScreenCover();

        ScreenCover.ShowToast("first");
        Host.Run(1f);
        ScreenCover.ShowToast("second");
        Host.Run(1.5f);
        Assert.True(Shown<ToastMessage>());
        Assert.Equal("second", MenuUi.Toast());
        Host.Run(0.8f);
        Assert.False(Shown<ToastMessage>());

        int loads = 0, hides = 0;
        ScreenCover.ShowLoading(true, () => loads++, 0.5f, false);
        Host.Run(2f);
        Assert.Equal(1, loads);
        Assert.True(Shown<LoadingCover>());
        ScreenCover.ShowLoading(false, () => hides++);
        Host.Run(0.05f);
        Assert.Equal(0, hides);
        Host.Run(0.1f);
        Assert.Equal(1, hides);
        Assert.False(Shown<LoadingCover>());
        AssertNoException();
    }

    // Without the ScreenCover prefab every call only reports the missing prefab.
    [Fact]
    public void WithoutThePrefabTheCoverCallsOnlyReportIt()
    {
        bool accepted = false;
        ScreenCover.ShowConfirm("Quit?", "", () => accepted = true, null);
        ScreenCover.ShowToast("Saved");

        Assert.True(ScreenCover.Instance == null);
        Assert.False(accepted);
        Assert.Contains("Error: Fail to load ScreenCover prefab!!!", Host.Log);
        AssertNoException();
    }

    // J23: the settings panel's music and sound toggles stop what plays, are saved, and hold
    // across scene loads and the next launch.
    [Fact]
    public void MusicAndSoundTogglesAreSavedAndApplied()
    {
        EntryController entry = MenuFixtures.MakeEntry();
        Host.Step(0.02f);
        AudioSource music = Get<AudioSource>(SoundManager.Instance, "sceneMusic");
        Assert.True(music.isPlaying);

        // A looping sound of the scene.
        AudioSource loop = new GameObject("Loop").AddComponent<AudioSource>();
        Set(loop.gameObject.AddComponent<AudioPlayer>(), "audioSource", loop);
        loop.clip = new AudioClip();
        loop.loop = true;
        loop.Play();

        Get<EntryTopBarController>(entry, "entryTopBar").OnSetting();
        GameObject settings = Get<GameObject>(entry.MainMenuController, "settingPanel");
        Assert.True(settings.activeSelf);
        Toggle[] toggles = settings.GetComponentsInChildren<Toggle>();
        Assert.True(toggles[0].isOn && toggles[1].isOn);
        toggles[0].isOn = false;
        toggles[1].isOn = false;
        Assert.False(music.isPlaying);
        Assert.False(loop.isPlaying);
        SoundManager.Instance.PlaySfxUI(SfxUI.Click);
        Assert.Null(PlayingSfx());
        var saved = new PlayerSettingManager();
        saved.LoadData();
        Assert.True(saved.IsMuteMusic && saved.IsMuteSound);
        ApplicationHandler.InvokeBack();
        Assert.False(settings.activeSelf);

        SceneManager.LoadScene("Gameplay");
        Assert.False(music.isPlaying);

        // The next launch reads the settings.
        AssertNoException();
        Restart();
        MenuFixtures.FreshRun();
        music = Get<AudioSource>(SoundManager.Instance, "sceneMusic");
        Assert.False(music.isPlaying);
        entry = MenuFixtures.MakeEntry();
        entry.OpenSettingPanel();
        toggles = Get<GameObject>(entry.MainMenuController, "settingPanel").GetComponentsInChildren<Toggle>();
        Assert.False(toggles[0].isOn || toggles[1].isOn);
        Assert.True(SoundManager.IsMuteMusic && SoundManager.IsMuteSound);
        toggles[0].isOn = true;
        Assert.True(music.isPlaying);
        Assert.False(DataManager.Instance.PlayerSettingManager.IsMuteMusic);
        AssertNoException();
    }

    // J24: every third return to the menu asks for a rating once stage 1-6 is passed, until the
    // player rates.
    [Fact]
    public void RatePromptOpensOnEveryThirdReturnUntilRated()
    {
        EntryController entry = MenuFixtures.MakeEntry();
        Host.Step(0.02f);
        RatePanel rate = Get<RatePanel>(entry, "ratePanel");
        // A level start hides the menu.
        entry.SetActive(false);

        ReturnToMenu(3);
        Assert.True(entry.gameObject.activeSelf);
        Assert.False(rate.gameObject.activeSelf);

        DataManager.Instance.StoryDataManager.RecordStagePoint(1, 6, 1);
        ReturnToMenu(2);
        Assert.False(rate.gameObject.activeSelf);
        ReturnToMenu(1);
        Assert.True(rate.gameObject.activeSelf);

        rate.RateGame();
        Assert.False(rate.gameObject.activeSelf);
        Assert.True(DataManager.Instance.UserManager.IsRated);
        ReturnToMenu(3);
        Assert.False(rate.gameObject.activeSelf);
        AssertNoException();
    }

    /// <summary>
    /// Back from gameplay the Main scene loads again, and its EnableMenuPanel brings the kept menu
    /// back.
    /// </summary>
    private static void ReturnToMenu(int times)
    {
        for (int i = 0; i < times; i++)
        {
            SceneManager.LoadScene("Main");
            new GameObject("EnableMenuPanel").AddComponent<EnableMenuPanel>();
            Host.Step(0.02f);
        }
    }

    // J25: menu music in Main, gameplay music after the Gameplay scene loads (not after an
    // additive level), and UI sounds on pooled sources.
    [Fact]
    public void SceneMusicFollowsTheSceneAndUiSoundsPlayTheirClips()
    {
        AudioSource music = Get<AudioSource>(SoundManager.Instance, "sceneMusic");
        Assert.True(music.isPlaying);
        Assert.Equal("MenuMusic", music.clip.name);

        SceneManager.LoadScene("Gameplay");
        Assert.Equal("GameplayMusic", music.clip.name);
        SceneManager.LoadScene("Tower", LoadSceneMode.Additive);
        Assert.Equal("GameplayMusic", music.clip.name);
        Assert.True(music.isPlaying);

        SoundManager.Instance.PlaySfxUI(SfxUI.Click);
        SoundManager.Instance.PlaySfxUI(SfxUI.Button_play);
        Assert.Equal(new[] { "Click", "Button_play" }, SoundManager.Instance.GetComponents<AudioSource>().Skip(2).Select(source => source.clip.name));

        SoundManager.Instance.StopSceneMusic();
        Assert.False(music.isPlaying);
        AssertNoException();
    }

    // J25: a SoundManager placed in the Main scene goes with that scene; the one made on next use
    // plays sounds on its own sources, and a scene's copy beside the kept one gives way to it.
    [Fact]
    public void TheKeptSoundManagerPlaysAfterTheScenesOneIsGone()
    {
        SoundManager placed = new GameObject("SoundManager").AddComponent<SoundManager>();
        placed.PlaySfxUI(SfxUI.Click);
        SceneManager.LoadScene("Gameplay");
        Host.Step(0.02f);
        Assert.True(placed == null);

        SoundManager.Instance.PlaySfxUI(SfxUI.Click);
        Assert.NotNull(PlayingSfx());

        SceneManager.LoadScene("Main");
        SoundManager copy = new GameObject("SoundManager").AddComponent<SoundManager>();
        Host.Step(0.02f);
        Assert.True(copy == null);
        Assert.Equal("MenuMusic", Get<AudioSource>(SoundManager.Instance, "sceneMusic").clip.name);
        AssertNoException();
    }

    // J28: events are dropped until Firebase reports ready half a second after start, then logged
    // with their parameters.
    [Fact]
    public void AnalyticsEventsAreLoggedOnceFirebaseIsReady()
    {
        new GameObject("GameAnalytics").AddComponent<GameAnalytics>();
        Host.Run(0.4f);
        GameAnalytics.LogPlayStory(1, 2);
        Assert.DoesNotContain(Host.Log, line => line.Contains("LogEvent"));

        Host.Run(0.2f);
        Assert.True(SpinWait.SpinUntil(() => GetStatic<bool>(typeof(GameAnalytics), "isFirebaseReady"), 2000));
        GameAnalytics.LogPlayStory(1, 2);
        GameAnalytics.LogTowerFail(7);

        Assert.Contains("FirebaseAnalytics.LogEvent PlayStage chapter=1 stage=2", Host.Log);
        Assert.Contains("FirebaseAnalytics.LogEvent TowerFail tower=7", Host.Log);
        AssertNoException();
    }
}
