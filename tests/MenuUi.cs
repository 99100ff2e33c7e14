using System.Collections.Generic;
using SYTENEX.Common.Pooling;
using SYTENEX.Data;
using SYTENEX.UI;
using UI.ScreenCover;
using UnityEngine;
using UnityEngine.UI;
using static CombatFixtures;

/// <summary>
/// The UI objects a scene or prefab would give, built from the project's own classes (the host's
/// part), shared by the menu, gameplay and view tests: UI objects, the asset slot prefab, the
/// ScreenCover prefab, and what they show.
/// </summary>
internal static class MenuUi
{
    /// <summary>
    /// A UI object (with a RectTransform) holding T, or the RectTransform itself; a root when the
    /// parent is null. An inactive one wakes T only once it is activated.
    /// </summary>
    public static T Ui<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        var go = new GameObject(name);
        RectTransform rect = go.AddComponent<RectTransform>();
        if (parent != null)
        {
            rect.SetParent(parent.transform, false);
        }
        go.SetActive(active);
        return rect as T ?? go.AddComponent<T>();
    }

    /// <summary>
    /// An inactive UI object holding T, so that T wakes only once its references are set.
    /// </summary>
    public static T Inactive<T>(string name) where T : Component
    {
        return Ui<T>(null, name, false);
    }

    /// <summary>
    /// An asset slot as the AssetSlotItem prefab holds it: icon, amount, tick and highlight.
    /// </summary>
    public static AssetSlotView AssetSlot(GameObject parent, string name)
    {
        var slot = Ui<AssetSlotView>(parent, name);
        Set(slot, "assetIcon", Ui<Image>(slot.gameObject, "Icon"));
        Set(slot, "assetValue", Ui<Text>(slot.gameObject, "Value"));
        Set(slot, "rectTrans", slot.transform);
        Set(slot, "tick", Ui<RectTransform>(slot.gameObject, "Tick").gameObject);
        Set(slot, "highlight", Ui<RectTransform>(slot.gameObject, "Highlight").gameObject);
        return slot;
    }

    public static string Amount(AssetSlotView slot)
    {
        return TextOf(slot, "assetValue");
    }

    /// <summary>
    /// The asset slot prefab that the DontDestroyObjectItem asset names, which reward and price
    /// lists take their slots from. A prefab is an asset, so scene loads do not take it.
    /// </summary>
    public static void GiveAssetSlotPrefab()
    {
        AssetSlotView prefab = AssetSlot(null, "AssetSlot");
        // The tick shows only on a slot given one.
        Get<GameObject>(prefab, "tick").SetActive(false);
        prefab.gameObject.SetActive(false);
        Object.DontDestroyOnLoad(prefab.gameObject);
        Set(ScriptableObjectData.DontDestroyObjectItem, "assetSlotItem", new ObjectPoolItem { poolItem = prefab.gameObject });
    }

    /// <summary>
    /// The persistent ScreenCover that "Prefab/ScreenCover" would give: the canvas with its
    /// loading, process, toast, confirm, notify and claim-rewards covers, all hidden. Its Awake
    /// makes it the instance and ties the static show calls to its covers.
    /// </summary>
    public static void MakeScreenCover()
    {
        var go = new GameObject("ScreenCover");
        go.SetActive(false);
        go.AddComponent<Canvas>();
        ScreenCover cover = go.AddComponent<ScreenCover>();

        var loading = Ui<LoadingCover>(go, "LoadingCover", false);
        Set(loading, "canvasGroup", loading.gameObject.AddComponent<CanvasGroup>());
        Set(loading, "imageLoading", Ui<Image>(loading.gameObject, "Image"));
        Set(loading, "textTip", Ui<Text>(loading.gameObject, "Tip"));
        var process = Ui<ProcessCover>(go, "ProcessCover", false);
        Set(process, "messageText", Ui<Text>(process.gameObject, "Text"));
        var toast = Ui<ToastMessage>(go, "Toast", false);
        toast.textMessage = Ui<Text>(toast.gameObject, "Message");
        Set(toast, "groupMessage", toast.gameObject.AddComponent<CanvasGroup>());
        var confirm = Ui<ConfirmCover>(go, "ConfirmCover", false);
        var notify = Ui<NotifyCover>(go, "NotifyCover", false);
        foreach (Component dialog in new Component[] { confirm, notify })
        {
            Set(dialog, "txtTittle", Ui<Text>(dialog.gameObject, "Title"));
            Set(dialog, "txtContent", Ui<Text>(dialog.gameObject, "Content"));
        }
        var claim = Ui<ClaimRewardsCover>(go, "ClaimRewardsCover", false);
        Set(claim, "root", Ui<RectTransform>(claim.gameObject, "Root"));
        Set(claim, "fxClaim", claim.gameObject.AddComponent<ParticleSystem>());
        Set(cover, "loadingCover", loading);
        Set(cover, "processCover", process);
        Set(cover, "toastMessage", toast);
        Set(cover, "confirmCover", confirm);
        Set(cover, "notifyCover", notify);
        Set(cover, "claimRewardsCover", claim);
        go.SetActive(true);
    }

    public static T Cover<T>() where T : Component
    {
        return ScreenCover.Instance.GetComponentInChildren<T>(true);
    }

    public static string Toast()
    {
        return Cover<ToastMessage>().textMessage.text;
    }

    public static string Content<T>() where T : Component
    {
        return TextOf(Cover<T>(), "txtContent");
    }

    /// <summary>
    /// The amounts the claim-rewards cover shows.
    /// </summary>
    public static List<string> ClaimedAmounts()
    {
        var amounts = new List<string>();
        foreach (AssetSlotView slot in Get<List<AssetSlotView>>(Cover<ClaimRewardsCover>(), "slotViews"))
        {
            amounts.Add(Amount(slot));
        }
        return amounts;
    }

    public static int Gold => DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, ResourceConfig.GOLD_ID);

    public static int Gems => DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, ResourceConfig.GEM_ID);
}
