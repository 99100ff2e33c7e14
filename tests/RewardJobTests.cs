/*
 * Tests for the reward menus: daily login, daily and weekly quests, video rewards and the
 * inventory. Each helper creates its panel inactive, wires named fields with Set, and only then
 * activates it, so the panel fills its views from fields that are already in place. Tests act
 * through the claim methods and DataManager, then check gold, toasts, notification dots, quest
 * progress and saved data. Several tests call Reopen, because slot text only changes when a panel
 * is enabled again.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using SYTENEX.Common.Pooling;
using SYTENEX.Data;
using SYTENEX.Data.Quest;
using SYTENEX.Entry.Inventory;
using SYTENEX.Entry.Quest;
using SYTENEX.Entry.View;
using SYTENEX.Notification;
using SYTENEX.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CombatFixtures;

public class RewardJobTests : EngineTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets the asset slot prefab and
    /// screen cover before it creates any panel.
    /// </summary>
    public RewardJobTests()
    {
        MenuUi.GiveAssetSlotPrefab();
        MenuUi.MakeScreenCover();
    }

    /// <summary>
    /// Reads DataManager.Instance on every use instead of keeping a copy, so after Restart() it
    /// returns whichever manager is current at that point.
    /// </summary>
    private static DailyQuestManager Quests => DataManager.Instance.DailyQuestManager;

    /// <summary>
    /// Creates one day slot per DailyLoginRewardConfig.MAX_DAY, named Day1, Day2 and so on, each
    /// holding a day label, a reward asset slot and a claimed cover. The out array is in day order,
    /// so index 0 is day 1.
    /// </summary>
    private static DailyLoginPanel MakeLoginPanel(out DayRewardSlotView[] days)
    {
        var panel = MenuUi.Inactive<DailyLoginPanel>("DailyLoginPanel");
        days = new DayRewardSlotView[DailyLoginRewardConfig.MAX_DAY];
        for (int i = 0; i < days.Length; i++)
        {
            days[i] = MenuUi.Ui<DayRewardSlotView>(panel.gameObject, "Day" + (i + 1));
            Set(days[i], "textDay", MenuUi.Ui<Text>(days[i].gameObject, "TextDay"));
            Set(days[i], "assetSlotView", MenuUi.AssetSlot(days[i].gameObject, "Reward"));
            Set(days[i], "claimedCover", MenuUi.Ui<RectTransform>(days[i].gameObject, "Claimed").gameObject);
        }
        Set(panel, "dailyRewardSlotViews", days);
        Set(panel, "highlight", MenuUi.Ui<RectTransform>(panel.gameObject, "Highlight"));
        // Activation comes after every field is set, because the tests expect activation to fill
        // in the labels, rewards, highlight and covers.
        panel.gameObject.SetActive(true);
        return panel;
    }

    /// <summary>
    /// A day counts as claimed exactly when its claimed cover GameObject is shown.
    /// </summary>
    private static bool Claimed(DayRewardSlotView day)
    {
        return Shown(day, "claimedCover");
    }

    /// <summary>
    /// The quest panel with its slot prefab; it wakes and opens.
    /// </summary>
    private static DailyQuestPanel MakeQuestPanel()
    {
        // The prefab has no parent and is never activated by this helper; the panel keeps one slot
        // per quest in questSlotDictionary, and Slot reads them from there.
        var prefab = MenuUi.Ui<QuestSlotView>(null, "QuestSlot");
        Set(prefab, "rectTrans", prefab.transform);
        foreach (string text in new[] { "txtQuestName", "txtQuestContent", "txtProcess" })
        {
            Set(prefab, text, MenuUi.Ui<Text>(prefab.gameObject, text));
        }
        Set(prefab, "imgProcess", MenuUi.Ui<Image>(prefab.gameObject, "Process"));
        Set(prefab, "rewardSlot", MenuUi.AssetSlot(prefab.gameObject, "Reward"));
        Set(prefab, "btnClaim", MenuUi.Ui<RectTransform>(prefab.gameObject, "BtnClaim").gameObject);
        Set(prefab, "claimedMark", MenuUi.Ui<RectTransform>(prefab.gameObject, "Claimed").gameObject);

        var panel = MenuUi.Inactive<DailyQuestPanel>("DailyQuestPanel");
        GameObject go = panel.gameObject;
        Set(panel, "questSlotViewPrefab", prefab.gameObject);
        Set(panel, "specialQuestAnchor", MenuUi.Ui<RectTransform>(go, "Special"));
        Set(panel, "scrollQuestContent", MenuUi.Ui<RectTransform>(go, "Scroll"));
        Set(panel, "imgWeekProgress", MenuUi.Ui<Image>(go, "WeekProgress"));
        foreach (string text in new[] { "txtDailyQuestCountdown", "txtWeekProgress", "txtWeekCountdown" })
        {
            Set(panel, text, MenuUi.Ui<Text>(go, text));
        }
        // One weekly reward slot per target in the weekly quest config, named Week0 upward, so the
        // indices match the weekly levels.
        var week = new AssetSlotView[ScriptableObjectData.DailyQuestConfig.WeeklyQuest.Targets.Length];
        for (int i = 0; i < week.Length; i++)
        {
            week[i] = MenuUi.AssetSlot(go, "Week" + i);
        }
        Set(panel, "weeklyAssetSlotViews", week);
        go.SetActive(true);
        return panel;
    }

    private static QuestSlotView Slot(DailyQuestPanel panel, QuestId quest)
    {
        // The Dictionary indexer throws KeyNotFoundException if the panel made no slot for the
        // quest.
        return Get<Dictionary<QuestId, QuestSlotView>>(panel, "questSlotDictionary")[quest];
    }

    private static void Reopen(Component panel)
    {
        // Turning the panel off and on again makes it refresh from current data, which is why
        // progress changes only show after this call.
        panel.gameObject.SetActive(false);
        panel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns only the dot, since tests check nothing but dot.activeSelf to see whether the
    /// notification for that type is lit.
    /// </summary>
    private static GameObject MakeDot(NotifyType type)
    {
        var notification = MenuUi.Inactive<Notification>("Notification" + type);
        GameObject dot = MenuUi.Ui<RectTransform>(notification.gameObject, "Dot").gameObject;
        Set(notification, "notifyType", type);
        Set(notification, "notifyDot", dot);
        notification.gameObject.SetActive(true);
        return dot;
    }

    [Fact]
    public void FirstLoginPaysDayOneOnceAndLeavesDayTwoForTomorrow()
    {
        GameObject dot = MakeDot(NotifyType.DailyReward);
        DailyLoginPanel panel = MakeLoginPanel(out DayRewardSlotView[] days);
        // The dot is already lit before any claim, because day 1 is waiting to be claimed.
        Assert.True(dot.activeSelf);
        Assert.Equal("Day 3", TextOf(days[2], "textDay"));
        Assert.Equal("5", MenuUi.Amount(Get<AssetSlotView>(days[2], "assetSlotView")));
        Assert.Same(days[0].transform, Get<RectTransform>(panel, "highlight").parent);
        Assert.DoesNotContain(days, Claimed);
        int gold = MenuUi.Gold;

        // One claim pays 100 gold, closes the panel, covers day 1, turns off the dot and adds one
        // step to the ClaimVideoReward quest.
        days[0].ClaimLoginReward();
        Assert.Equal(gold + 100, MenuUi.Gold);
        Assert.Equal(new[] { "100" }, MenuUi.ClaimedAmounts());
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(Claimed(days[0]));
        Assert.False(dot.activeSelf);
        Assert.Equal(1, Quests.GetQuestProcess(QuestId.ClaimVideoReward));

        // Day 2 on the same calendar day is refused with a toast, and gold stays unchanged.
        days[1].ClaimLoginReward();
        Assert.Equal(gold + 100, MenuUi.Gold);
        Assert.Equal("Daily reward is not available at the moment!", MenuUi.Toast());
        AssertNoException();
    }

    [Fact]
    public void LoginDaysGoInOrderOneEachCalendarDayAndStartOverAfterTheSeventh()
    {
        RewardDataManager rewards = DataManager.Instance.RewardDataManager;
        DateTime weekAgo = DateTime.Now.AddDays(-7);
        // Claiming day 2 first is refused, and LastDailyRewardDay stays 0, because days must be
        // taken in order.
        rewards.ClaimDailyReward(2, weekAgo);
        Assert.Equal(0, rewards.LastDailyRewardDay);
        for (int day = 1; day <= 7; day++)
        {
            // Day d is claimed at weekAgo plus d-1 days, so the seven claims fall on seven
            // calendar days in a row, the last one yesterday.
            rewards.ClaimDailyReward(day, weekAgo.AddDays(day - 1));
        }
        Assert.Equal(7, rewards.LastDailyRewardDay);
        // Day 7 was taken yesterday: a second claim that day is refused.
        rewards.ClaimDailyReward(1, weekAgo.AddDays(6));
        Assert.Equal(7, rewards.LastDailyRewardDay);

        // After day 7 the cycle starts over: the highlight sits on day 1 and no cover is shown.
        DailyLoginPanel panel = MakeLoginPanel(out DayRewardSlotView[] days);
        Assert.Same(days[0].transform, Get<RectTransform>(panel, "highlight").parent);
        Assert.DoesNotContain(days, Claimed);
        int gold = MenuUi.Gold;
        // Day 2 pays nothing even though a new day has begun; only day 1 pays, and it sets
        // LastDailyRewardDay back to 1.
        days[1].ClaimLoginReward();
        Assert.Equal(gold, MenuUi.Gold);
        days[0].ClaimLoginReward();
        Assert.Equal(gold + 100, MenuUi.Gold);
        Assert.Equal(1, rewards.LastDailyRewardDay);
        AssertNoException();
    }

    [Fact]
    public void ReachedQuestPaysItsRewardOnceAndCountsForTheDailyAndWeeklyChallenge()
    {
        GameObject dot = MakeDot(NotifyType.DailyQuest);
        DailyQuestPanel panel = MakeQuestPanel();
        QuestSlotView tower = Slot(panel, QuestId.ClearTower);
        // Ordinary quests go under the scroll content, while FinishDailyChallenge is placed under
        // the special anchor.
        Assert.Same(Get<RectTransform>(panel, "scrollQuestContent"), tower.transform.parent);
        Assert.Same(Get<RectTransform>(panel, "specialQuestAnchor"), Slot(panel, QuestId.FinishDailyChallenge).transform.parent);
        Assert.Equal("0/1", TextOf(tower, "txtProcess"));
        Assert.False(Shown(tower, "btnClaim"));
        Assert.False(dot.activeSelf);

        // A tower floor is cleared.
        DataManager.Instance.GainQuestProcess(QuestId.ClearTower, 1);
        // The dot lights as soon as progress reaches the target, but the slot text needs Reopen to
        // show the change.
        Assert.True(dot.activeSelf);
        Reopen(panel);
        Assert.Equal("1/1", TextOf(tower, "txtProcess"));
        Assert.True(Shown(tower, "btnClaim"));

        int gold = MenuUi.Gold;
        // The claim pays 200 and swaps the claim button for the claimed mark. It also adds one to
        // FinishDailyChallenge and to the week progress, which shows as (1/36).
        tower.ClaimQuestReward();
        Assert.Equal(gold + 200, MenuUi.Gold);
        Assert.Equal(new[] { "200" }, MenuUi.ClaimedAmounts());
        Assert.True(Shown(tower, "claimedMark"));
        Assert.False(Shown(tower, "btnClaim"));
        Assert.False(dot.activeSelf);
        Assert.Equal(1, Quests.GetQuestProcess(QuestId.FinishDailyChallenge));
        Assert.Equal("(1/36)", TextOf(panel, "txtWeekProgress"));

        // A second claim of the same quest adds neither gold nor week progress.
        tower.ClaimQuestReward();
        Assert.Equal(gold + 200, MenuUi.Gold);
        Assert.Equal(1, Quests.GetWeeklyProcess().Process);
        AssertNoException();
    }

    [Fact]
    public void QuestWithTwoTargetsShowsItsDotOnlyWhileTheNextTargetIsReached()
    {
        GameObject dot = MakeDot(NotifyType.DailyQuest);
        DailyQuestPanel panel = MakeQuestPanel();
        QuestSlotView story = Slot(panel, QuestId.ClearStory);
        int gold = MenuUi.Gold;

        // Progress 4 reaches the first of ClearStory's two targets, so the dot lights and the
        // first claim pays 200.
        DataManager.Instance.GainQuestProcess(QuestId.ClearStory, 4);
        Assert.True(dot.activeSelf);
        Reopen(panel);
        story.ClaimQuestReward();
        Assert.Equal(gold + 200, MenuUi.Gold);
        Assert.False(Shown(story, "btnClaim"));
        Assert.False(dot.activeSelf);
        // The slot shows the next target's reward.
        Assert.Equal("400", MenuUi.Amount(Get<AssetSlotView>(story, "rewardSlot")));

        // Two more steps bring the total to 6 and reach the second target. Its claim pays 400, for
        // 600 in all, and shows the claimed mark because no target is left.
        DataManager.Instance.GainQuestProcess(QuestId.ClearStory, 2);
        Assert.True(dot.activeSelf);
        Reopen(panel);
        story.ClaimQuestReward();
        Assert.Equal(gold + 600, MenuUi.Gold);
        Assert.True(Shown(story, "claimedMark"));
        Assert.False(dot.activeSelf);
        AssertNoException();
    }

    [Fact]
    public void WeeklyLevelIsPaidOnceEvenAcrossARestartAndANewDayClearsOnlyDailyProgress()
    {
        // Week progress 7 reaches only the first weekly level, so only the first week slot is
        // highlighted.
        Quests.GainWeekProgress(7);
        Quests.GainQuestProcess(QuestId.KillEnemy, 10);
        DailyQuestPanel panel = MakeQuestPanel();
        AssetSlotView[] week = Get<AssetSlotView[]>(panel, "weeklyAssetSlotViews");
        Assert.True(Shown(week[0], "highlight"));
        Assert.False(Shown(week[1], "highlight"));
        int gold = MenuUi.Gold;

        // The first level pays 500 and ticks its slot.
        panel.ClaimWeekReward();
        Assert.Equal(gold + 500, MenuUi.Gold);
        Assert.True(Shown(week[0], "tick"));
        // The second level needs 12.
        panel.ClaimWeekReward();
        Assert.Equal(gold + 500, MenuUi.Gold);

        // The paid level survives a restart, so it cannot be claimed again.
        Restart();
        Assert.Equal(1, Quests.GetWeeklyProcess().AchievedLevel);

        // The last check-in was yesterday.
        Quests.CheckIn(DateTime.Now.AddDays(-1));
        // After the day change, the rebuilt panel shows KillEnemy reset to 0 of its 50 target,
        // while week progress stays at 7.
        panel = MakeQuestPanel();
        Assert.Equal("0/50", TextOf(Slot(panel, QuestId.KillEnemy), "txtProcess"));
        Assert.Equal(0, Quests.GetQuestProcess(QuestId.KillEnemy));
        Assert.Equal(7, Quests.GetWeeklyProcess().Process);
        AssertNoException();
    }

    [Fact]
    public void VideoRewardPanelPaysTwoWatchesThenHoldsTheNextUntilItsMoment()
    {
        StartAds();
        var panel = MenuUi.Inactive<VideoRewardPanel>("VideoRewardPanel");
        // One unit per allowed daily watch. Each unit gets an Items child where the panel puts its
        // reward slot, and a CanvasGroup whose interactable flag tells whether that unit can be
        // watched now.
        var units = new VideoRewardUnit[VideoRewardConfig.MAX_VIDEO_WATCH_PER_DAY];
        for (int i = 0; i < units.Length; i++)
        {
            units[i] = MenuUi.Ui<VideoRewardUnit>(panel.gameObject, "Unit" + (i + 1));
            MenuUi.Ui<RectTransform>(units[i].gameObject, "Items");
            Set(units[i], "watchButton", units[i].gameObject.AddComponent<CanvasGroup>());
        }
        Set(panel, "videoRewardUnits", units);
        panel.gameObject.SetActive(true);
        Func<bool[]> watchable = () => Array.ConvertAll(units, u => Get<CanvasGroup>(u, "watchButton").interactable);
        // The second unit's reward slot is the first child of its Items child.
        AssetSlotView second = units[1].transform.GetChild(0).GetChild(0).GetComponent<AssetSlotView>();
        Assert.Equal("200", MenuUi.Amount(second));
        // Only the first unit can be watched at the start.
        Assert.Equal(new[] { true, false, false, false, false }, watchable());
        int gold = MenuUi.Gold;

        // The loaded video has expired: nothing is granted, and the miss loads a new one.
        Set(RewardBasedVideoAd.Instance, "loaded", false);
        units[0].OnClickWatchVideo();
        Assert.Equal("Failed to show ads!", MenuUi.Toast());
        Assert.Equal(gold, MenuUi.Gold);

        // After each watch the host runs for 0.1 seconds, and the tests expect the reward to be
        // paid within that time; two watches give 100 + 200 = 300 gold.
        units[0].OnClickWatchVideo();
        Host.Run(0.1f);
        units[1].OnClickWatchVideo();
        Host.Run(0.1f);
        Assert.Equal(gold + 300, MenuUi.Gold);
        // The first video's reward, not yet claimed off the cover, shows beside the second's.
        Assert.Equal(new[] { "100", "200" }, MenuUi.ClaimedAmounts());
        Assert.True(Shown(second, "tick"));
        Assert.Equal(2, Quests.GetQuestProcess(QuestId.ClaimVideoReward));
        // After two watches no unit can be watched.
        Assert.DoesNotContain(true, watchable());
        // A fresh RewardDataManager loads the saved data, showing that both the watch count and
        // the next free moment, more than 7 hours ahead, were stored.
        var saved = new RewardDataManager();
        saved.LoadData();
        Assert.Equal(2, saved.DailyWatchVideoReward);
        Assert.True(saved.NextFreeVideoRewardMoment > DateTime.Now.AddHours(7));

        // Moving the next free moment to now and reopening the panel makes only the third unit
        // watchable.
        DataManager.Instance.RewardDataManager.NextFreeVideoRewardMoment = DateTime.Now;
        Reopen(panel);
        Assert.Equal(new[] { false, false, true, false, false }, watchable());
        // The back action closes the panel.
        ApplicationHandler.InvokeBack();
        Assert.False(panel.gameObject.activeSelf);
        AssertNoException();
    }

    [Fact]
    public void InventoryShowsHeldItemsSkipsUnknownOnesAndGivesBackSlotsNoLongerNeeded()
    {
        PlayerResourceManager resources = DataManager.Instance.PlayerResourceManager;
        resources.GainAsset(new AssetStruct(AssetType.Item, 1, 3));
        resources.GainAsset(new AssetStruct(AssetType.Item, 4, 2));
        // Id 8 is not in the item database.
        resources.GainAsset(new AssetStruct(AssetType.Item, 8, 5));
        var inventory = MenuUi.Inactive<InventoryPanelController>("InventoryPanel");
        RectTransform layout = MenuUi.Ui<RectTransform>(inventory.gameObject, "Layout");
        Set(inventory, "layout", layout);

        // This is the controller's own SetActive, not the GameObject's. It shows one slot for each
        // held item the database knows: ids 1 and 4 appear and id 8 does not.
        inventory.SetActive(true);
        Assert.Equal(2, layout.childCount);
        Assert.Equal("3", MenuUi.Amount(layout.GetChild(0).GetComponent<AssetSlotView>()));
        Assert.Equal("2", MenuUi.Amount(layout.GetChild(1).GetComponent<AssetSlotView>()));

        // Once all of item 4 is used up, reopening leaves one slot, and the freed slot is returned
        // under ObjectPooler.Instance.
        resources.ConsumeAsset(new AssetStruct(AssetType.Item, 4, 2));
        inventory.SetActive(false);
        inventory.SetActive(true);
        Assert.Equal(1, layout.childCount);
        Assert.Equal("3", MenuUi.Amount(layout.GetChild(0).GetComponent<AssetSlotView>()));
        Assert.Equal(1, ObjectPooler.Instance.transform.childCount);
        AssertNoException();
    }
}
