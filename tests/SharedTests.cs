/*
 * Tests for shared engine services: the typed EventDispatcher, the back-key stack in
 * ApplicationHandler, reuse and scene survival in ObjectPooler, purchase results from IAPManager,
 * and day and week boundaries in TimeHelper. Every fixture except TimeHelperTests derives from
 * EngineTest, which supplies Host for key input and frame steps. In these tests an AppStore
 * purchase fails unless AppStore.PayNextPurchase was called just before it.
 */
using System.Collections.Generic;
using GameEvent;
using GameEvent.Contracts;
using Purchasing;
using SYTENEX.Common.Pooling;
using SYTENEX.Data;
using SYTENEX.Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EventDispatcherTests : EngineTest
{
    /// <summary>
    /// An event type with its own listener, used to show that dispatch is keyed by type.
    /// </summary>
    private class OtherEvent : IGameEvent
    {
    }

    [Fact]
    public void DispatchReachesOnlyListenersOfThatEventType()
    {
        var changed = new List<AssetChangedEvent>();
        int others = 0;
        EventDispatcher.Instance.AddListener<AssetChangedEvent>(changed.Add);
        EventDispatcher.Instance.AddListener<OtherEvent>(e => others++);

        // Only the type and id carried by the event are checked below.
        EventDispatcher.Instance.Dispatch(new AssetChangedEvent(AssetType.Asset, 1, true));

        Assert.Single(changed);
        Assert.Equal(AssetType.Asset, changed[0].AssetType);
        Assert.Equal(1, changed[0].AssetId);
        // The OtherEvent listener stayed at zero, so an event reaches only listeners registered
        // for its exact type.
        Assert.Equal(0, others);
    }

    [Fact]
    public void RemovedListenerIsNoLongerCalled()
    {
        int calls = 0;
        // The delegate is kept in a variable because removal needs that same instance; a second
        // lambda with the same body would be a different delegate.
        System.Action<OtherEvent> listener = e => calls++;
        EventDispatcher.Instance.AddListener(listener);
        EventDispatcher.Instance.Dispatch(new OtherEvent());

        EventDispatcher.Instance.RemoveListener(listener);
        EventDispatcher.Instance.Dispatch(new OtherEvent());

        // Only the dispatch before removal counted.
        Assert.Equal(1, calls);
    }
}

public class ApplicationHandlerTests : EngineTest
{
    [Fact]
    public void BackRunsNewestListenerOfAnActiveOwnerWhileItIsActive()
    {
        var calls = new List<string>();
        var menu = new GameObject("menu");
        var shop = new GameObject("shop");
        var dialog = new GameObject("dialog");
        ApplicationHandler.AddBackPressListenner(() => calls.Add("menu"), menu);
        // The shop hides itself on back, as panels do.
        ApplicationHandler.AddBackPressListenner(() => { calls.Add("shop"); shop.SetActive(false); }, shop);
        ApplicationHandler.AddBackPressListenner(() => calls.Add("dialog"), dialog);
        // The dialog, registered last, is inactive, so it is skipped even though it is newest.
        dialog.SetActive(false);

        // The device back key is Escape.
        Host.SetKey(KeyCode.Escape, true);
        // One frame lets the handler read Escape; it runs the shop's callback, the newest one
        // whose owner is active.
        Host.Step(0.02f);
        Assert.Equal(new[] { "shop" }, calls);

        ApplicationHandler.InvokeBack();
        ApplicationHandler.InvokeBack();
        // The shop hid itself in its own callback, so both InvokeBack calls fall to the menu,
        // which stays active and runs twice.
        Assert.Equal(new[] { "shop", "menu", "menu" }, calls);
    }

    [Fact]
    public void RegisteringAgainMovesTheOwnerToTheTopAndBackWaitsWhileNotAllowed()
    {
        var calls = new List<string>();
        var menu = new GameObject("menu");
        var shop = new GameObject("shop");
        ApplicationHandler.AddBackPressListenner(() => calls.Add("menu old"), menu);
        ApplicationHandler.AddBackPressListenner(() => calls.Add("shop"), shop);
        // Registering the menu again replaces its old callback and puts it above the shop, so
        // "menu old" never runs.
        ApplicationHandler.AddBackPressListenner(() => calls.Add("menu"), menu);

        ApplicationHandler.IsAllowBack = false;
        // While IsAllowBack is false this call produces nothing; only one "menu" follows in the
        // result.
        ApplicationHandler.InvokeBack();
        ApplicationHandler.IsAllowBack = true;
        ApplicationHandler.InvokeBack();
        menu.SetActive(false);
        // The menu is now inactive, so back falls to the shop.
        ApplicationHandler.InvokeBack();

        Assert.Equal(new[] { "menu", "shop" }, calls);
    }
}

public class ObjectPoolerTests : EngineTest
{
    [Fact]
    public void InactiveObjectsAreReusedAndNewOnesMadeWhenAllAreInUse()
    {
        var item = new ObjectPoolItem { poolItem = new GameObject("bullet"), amountToPool = 2 };
        // Preloads the item with amountToPool set to 2.
        ObjectPooler.Instance.PreloadObjectPoolItem(item);

        GameObject first = ObjectPooler.Instance.GetPooledObject(item);
        first.SetActive(true);
        GameObject second = ObjectPooler.Instance.GetPooledObject(item);
        second.SetActive(true);
        // With first and second both active, a third object is handed out.
        GameObject third = ObjectPooler.Instance.GetPooledObject(item);
        third.SetActive(true);
        second.SetActive(false);

        Assert.NotSame(first, second);
        Assert.NotSame(second, third);
        // second is inactive again, so it is the object reused.
        Assert.Same(second, ObjectPooler.Instance.GetPooledObject(item));
        // An item with no poolItem yields null.
        Assert.Null(ObjectPooler.Instance.GetPooledObject(new ObjectPoolItem()));
    }

    [Fact]
    public void PushedUiObjectOutlivesSceneLoadAndIsHandedOutAgain()
    {
        var item = new ObjectPoolItem { poolItem = new GameObject("slot") };
        // A prefab is an asset: the scene load does not take it.
        Object.DontDestroyOnLoad(item.poolItem);
        GameObject slot = ObjectPooler.Instance.GetPooledObject(item);
        slot.SetActive(true);
        // After the push, the slot is expected to survive the scene load and come back inactive.
        ObjectPooler.Instance.PushDontDestroyObjectItem(slot);

        SceneManager.LoadScene("Gameplay");

        // Compared with != null because Unity overloads that operator to report destroyed objects,
        // which Assert.NotNull would not see.
        Assert.True(slot != null);
        Assert.False(slot.activeSelf);
        // The same object is handed out again for the item.
        Assert.Same(slot, ObjectPooler.Instance.GetPooledObject(item));
    }
}

public class IAPManagerTests : EngineTest
{
    private class Order : IAPOrder
    {
        public readonly List<IAPResult> results = new List<IAPResult>();

        public void GetResult(IAPResult result)
        {
            results.Add(result);
        }
    }

    [Fact]
    public void OnlyAPaidPurchaseSucceedsAndMarksThePurchaseUser()
    {
        var order = new Order();

        // The first purchase is unpaid: its result is Fail and the purchase-user flag stays false.
        IAPManager.Instance.BuyProduct("dailystones7", order);
        Assert.False(DataManager.Instance.UserManager.IsPurchaseUser);

        AppStore.PayNextPurchase();
        IAPManager.Instance.BuyProduct("dailystones7", order);

        // One order object receives both results in the order the purchases ran.
        Assert.Equal(new[] { IAPResult.Fail, IAPResult.Success }, order.results);
        Assert.True(DataManager.Instance.UserManager.IsPurchaseUser);
    }
}

public class TimeHelperTests
{
    [Fact]
    public void DaysPassAtMidnightAndWeeksStartOnMonday()
    {
        // One minute before midnight.
        var lateEvening = new System.DateTime(2024, 5, 8, 23, 59, 0);

        // The start of the same calendar day to that evening has not passed a day.
        Assert.False(TimeHelper.IsPassedDay(lateEvening.Date, lateEvening));
        // Two minutes later falls on the next date, so a day has passed even though little time
        // went by.
        Assert.True(TimeHelper.IsPassedDay(lateEvening, lateEvening.AddMinutes(2)));
        Assert.Equal(new System.DateTime(2024, 5, 13), TimeHelper.StartOfNextWeek(lateEvening));
        // From a Monday morning the next start is the Monday a week later, so a Monday itself
        // never counts as the start of the next week.
        Assert.Equal(new System.DateTime(2024, 5, 20), TimeHelper.StartOfNextWeek(new System.DateTime(2024, 5, 13, 8, 0, 0)));
    }
}
