/*
 * Keeps one persistent overlay that routes static show calls for loading, toast, process, reward,
 * confirm and notify covers to its child components. Each static entry first calls
 * CheckForInstance, which instantiates the prefab from Resources when no instance exists; the
 * instance's Awake hooks its handlers onto the static delegates that the entry then invokes. Later
 * copies destroy themselves in Awake, and the canvas camera is refreshed on enable and on each
 * scene load.
 */
using System;
using System.Collections.Generic;
using SYTENEX.Data;
using UI.ScreenCover;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenCover : MonoBehaviour
{
    /// <summary>
    /// Set only by the first copy to run Awake.
    /// </summary>
    private static ScreenCover instance;
    private Canvas canvas;

    [SerializeField] private LoadingCover loadingCover;
    [SerializeField] private ProcessCover processCover;
    [SerializeField] private ToastMessage toastMessage;
    [SerializeField] private ClaimRewardsCover claimRewardsCover;
    [SerializeField] private ConfirmCover confirmCover;
    [SerializeField] private NotifyCover notifyCover;

    /// <summary>
    /// Written to the canvas before loading, toast and process covers are shown; rewards, confirm
    /// and notify do not reset it.
    /// </summary>
    private int sortOrder = 10000;

    /// <summary>
    /// Can still be null when the prefab fails to load.
    /// </summary>
    public static ScreenCover Instance
    {
        get
        {
            CheckForInstance();
            return instance;
        }
    }
    private void Awake()
    {
        // Taken first, as OnEnable still runs on a second copy before its destroy.
        canvas = GetComponent<Canvas>();
        // Any copy other than the registered one is destroyed before it subscribes, so handlers
        // are added once.
        if (instance != null && instance.GetInstanceID() != GetInstanceID())
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        onShowProcessCover += OnEnableProcessCoverHandler;
        onShowToast += OnShowToastHandler;
        onShowLoading += OnShowLoadingHandler;
        onShowAssets += OnShowAssetsHandler;
        // Confirm and notify bind straight to their child covers, skipping ResetSortingOrder.
        onShowConfirm += confirmCover.ShowConfirm;
        onShowNotify += notifyCover.ShowNotify;
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    private void OnShowAssetsHandler(List<AssetStruct> assetStructs)
    {
        claimRewardsCover.ShowRewards(assetStructs);
    }

    /// <summary>
    /// Empty default lambdas let Invoke run without a null check even when no instance has
    /// subscribed.
    /// </summary>
    private static Action<bool> onShowProcessCover = a => { };
    private static Action<string> onShowToast = a => { };
    private static Action<string, string, Action> onShowNotify = (a, b, c) => { };
    private static Action<List<AssetStruct>> onShowAssets = a => { };
    private static Action<bool, Action, float, bool> onShowLoading = (a, b, c, d) => { };
    private static Action<string, string, Action, Action> onShowConfirm = (a, b, c, d) => { };
    private void OnShowAskHandler()
    {

    }

    private void OnEnable()
    {
        GetCameraRenderer();
    }

    private void GetCameraRenderer()
    {
        canvas.worldCamera = Camera.main;
    }

    public static void EnableProcessCover(bool isEnable)
    {
        CheckForInstance();
        onShowProcessCover.Invoke(isEnable);
    }

    public static void ShowToast(string message)
    {
        CheckForInstance();
        onShowToast.Invoke(message);
    }

    public static void ShowConfirm(string title, string content, Action onAccpet, Action onDecline)
    {
        CheckForInstance();
        onShowConfirm.Invoke(title, content, onAccpet, onDecline);
    }

    public static void ShowWaitingCover(bool isEnable)
    {
    }

    /// <summary>
    /// fakeTime is the wait in seconds before onLoading runs; with isAutoFadeOutAfterTrigger false
    /// the cover stays until ShowLoading(false).
    /// </summary>
    public static void ShowLoading(bool isEnable = true, Action onLoading = null, float fakeTime = 0f, bool isAutoFadeOutAfterTrigger = true)
    {
        CheckForInstance();
        onShowLoading.Invoke(isEnable, onLoading, fakeTime, isAutoFadeOutAfterTrigger);
    }

    public static void ShowClaimRewardsPanel(List<AssetStruct> assetStructs)
    {
        CheckForInstance();
        onShowAssets.Invoke(assetStructs);
    }

    public static void ShowNotify(string tittle, string content, Action onOkay = null)
    {
        CheckForInstance();
        onShowNotify.Invoke(tittle, content, onOkay);
    }

    private void OnShowLoadingHandler(bool isEnable, Action action, float fakeTime, bool isAutoFadeOutAfterTrigger)
    {
        ResetSortingOrder();
        loadingCover.ShowLoadingImage(isEnable, action, fakeTime, isAutoFadeOutAfterTrigger);
    }

    private void OnShowToastHandler(string message)
    {
        ResetSortingOrder();
        toastMessage.ShowToast(message);
    }

    private void OnEnableProcessCoverHandler(bool isEnable)
    {
        ResetSortingOrder();
        processCover.EnableProcessCover(isEnable);
    }

    #region ================ LISTENER ================
    /// <summary>
    /// A newly loaded scene brings its own main camera, so the canvas is pointed at it again.
    /// </summary>
    private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        GetCameraRenderer();
    }
    #endregion

    #region ================ PUBLIC MODULE ================

    public void SetLoadingTextureType(LoadingContentType type)
    {
        loadingCover.SetLoadingContentType(type);
    }
    #endregion

    #region ================ TEST MODULE ================

    /// <summary>
    /// Editor context-menu entries for trying the covers by hand.
    /// </summary>
    [ContextMenu("Test Show Loading")]
    public void TestShowLoading()
    {
        ShowLoading(true, null, 1.5f);
    }

    [ContextMenu("Test Show Toast")]
    public void TestShowToast()
    {
        ShowToast("Test Show Toast");
    }

    [ContextMenu("Enable Process Cover")]
    public void EnableProcessCover()
    {
        EnableProcessCover(true);
    }

    [ContextMenu("Disable Process Cover")]
    public void DisableProcessCover()
    {
        EnableProcessCover(false);
    }
    #endregion

    #region HELPER
    private void ResetSortingOrder()
    {
        canvas.sortingOrder = sortOrder;
    }


    /// <summary>
    /// Awake runs inside Instantiate for an active prefab, so the delegate invoked right after this
    /// already holds the handlers; on a failed load only an error is logged and the empty defaults
    /// run.
    /// </summary>
    private static void CheckForInstance()
    {
        if (instance == null)
        {
            var prefab = Resources.Load("Prefab/ScreenCover");

            if (prefab != null)
            {
                Instantiate(prefab);
            }
            else
            {
                Debug.LogError("Fail to load ScreenCover prefab!!!");
            }
        }
    }
    #endregion
}
