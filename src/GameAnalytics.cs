/*
 * Sends game events to Firebase Analytics through static methods, each guarded by one ready flag.
 * Start delays the dependency check by half a second, and its continuation sets the flag to true
 * only when the status is Available. Until then, and whenever the check fails, every logging call
 * drops its event silently, with nothing queued for later. The constants supply event names and
 * parameter keys. The typed helpers build Parameter arrays from them, so callers pass plain ints
 * and strings.
 */
using UnityEngine;
using Firebase;
using Firebase.Analytics;

public class GameAnalytics : MonoBehaviour
{
    /// <summary>
    /// Static, so one flag serves every call. It starts false, so any event logged before the check
    /// completes is lost.
    /// </summary>
    private static bool isFirebaseReady = false;

    /// <summary>
    /// Event names, passed as the first argument of FirebaseAnalytics.LogEvent.
    /// </summary>
    public const string VIDEO_REWARD = "VideoReward";
    public const string VIDEO_REVIVAL = "VideoRevival";
    public const string PLAY_STAGE = "PlayStage";
    public const string PLAY_TOWER = "PlayTower";
    public const string STAGE_RESULT = "StageResult";
    public const string TOWER_RESULT = "TowerResult";
    public const string DOUBLE_GOLD_VIDEO_CLICK = "DoubleGoldVideoClick";
    public const string LOOT_FROM_STAGE = "LootFromStage";
    public const string PURCHASE_SUCCESS = "PurchaseSuccess";
    public const string DIE_AT_STAGE = "DieAtStage";
    public const string RAISE_UP_MAX_PROPERTY = "RaiseUpMaxProperty";
    public const string FIRST_CLEAR_TOWER = "FirstClearTower";
    public const string TOWER_FAIL = "TowerFail";
    public const string FINISH_ALL_DAILY_QUEST = "FinishAllDailyQuest";
    public const string UNLOCK_SPEAR = "UnlockSpear";

    /// <summary>
    /// Parameter keys. Several share names with method parameters, which is why those methods
    /// qualify them as GameAnalytics.chapter and so on.
    /// </summary>
    public const string chapter = "chapter";
    public const string stage = "stage";
    public const string tower = "tower";
    public const string name = "name";
    public const string win = "win";
    public const string lose = "lose";
    public const string result = "result";
    public const string die = "die";
    public const string usedVideoRevival = "usedVideoRevival";
    public const string usedPurchaseRevival = "usedPurchaseRevival";
    public const string value = "value";
    public const string gameMode = "gameMode";
    public const string level = "level";
    public const string assetType = "assetType";
    public const string assetId = "assetId";
    public const string assetValue = "assetValue";

    void Start()
    {
        // Unity's Invoke calls InitFirebase by name after 0.5 seconds, so the string must match
        // that method's name.
        Invoke("InitFirebase", 0.5f);
    }

    void InitFirebase()
    {
        // The continuation runs once the check finishes, and task.Result holds the status. If the
        // task faulted, reading Result throws inside the continuation and the flag is left
        // unchanged.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            DependencyStatus dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available)
            {
                isFirebaseReady = true;
            }
            else
            {
                Debug.LogError(string.Format(
                  "Could not resolve all Firebase dependencies: {0}",
                  dependencyStatus));
                // Keeps later calls as no-ops when dependencies are unavailable.
                isFirebaseReady = false;
            }
        });
    }

    /// <summary>
    /// Logs an event with no parameters; callers pass one of the name constants or their own
    /// string.
    /// </summary>
    public static void LogEvent(string eventName)
    {
        if (isFirebaseReady)
        {
            FirebaseAnalytics.LogEvent(eventName);
        }
    }

    /// <summary>
    /// For events without a typed helper, such as PurchaseSuccess or LootFromStage, the caller
    /// builds the Parameter array itself, ideally from the key constants above.
    /// </summary>
    public static void LogCustomEvent(string eventName, Parameter[] eventParams)
    {
        if (isFirebaseReady)
        {
            FirebaseAnalytics.LogEvent(eventName, eventParams);
        }
    }

    public static void LogVideoRewardEvent(int watchCount)
    {
        if (isFirebaseReady)
        {
        }
    }

    /// <summary>
    /// Sends PlayStage with two integer parameters; for example, chapter 2 and stage 5 send
    /// chapter=2 and stage=5.
    /// </summary>
    public static void LogPlayStory(int chapter, int stage)
    {
        if (isFirebaseReady)
        {
            FirebaseAnalytics.LogEvent(PLAY_STAGE, new Parameter[]
            {
                new Parameter(GameAnalytics.chapter, chapter),
                new Parameter(GameAnalytics.stage, stage)
            });
        }
    }

    /// <summary>
    /// This helper and the next two send the tower level under the same key, tower, and differ only
    /// in event name.
    /// </summary>
    public static void LogPlayTower(int towerLevel)
    {
        if (isFirebaseReady)
        {
            FirebaseAnalytics.LogEvent(PLAY_TOWER, new Parameter[]
           {
                new Parameter(tower, towerLevel)
           });
        }
    }

    public static void LogFirstClearTowerEvent(int towerLevel)
    {
        if (isFirebaseReady)
        {
            FirebaseAnalytics.LogEvent(FIRST_CLEAR_TOWER, new Parameter[]
           {
                new Parameter(tower, towerLevel)
           });
        }
    }

    public static void LogTowerFail(int towerLevel)
    {
        if (isFirebaseReady)
        {
            FirebaseAnalytics.LogEvent(TOWER_FAIL, new Parameter[]
           {
                new Parameter(tower, towerLevel)
           });
        }
    }

    /// <summary>
    /// Sends six parameters under StageResult. dieCount goes under the key die, and result is sent
    /// as a string parameter.
    /// </summary>
    public static void LogStageResultEvent(int chapter, int stage, string result, int dieCount, int usedVideoRevival, int usedPurchaseRevival)
    {
        if (isFirebaseReady)
        {
            FirebaseAnalytics.LogEvent(STAGE_RESULT, new Parameter[]
            {
                new Parameter(GameAnalytics.chapter, chapter),
                new Parameter(GameAnalytics.stage, stage),
                new Parameter(GameAnalytics.result, result),
                new Parameter(GameAnalytics.die, dieCount),
                new Parameter(GameAnalytics.usedPurchaseRevival, usedPurchaseRevival),
                new Parameter(GameAnalytics.usedVideoRevival, usedVideoRevival)
            });
        }
    }

    /// <summary>
    /// Sends the new maximum under the generic key level, not under a key of its own.
    /// </summary>
    public static void LogRaiseUpMaxPropertyLevel(int maxLevel)
    {
        if (isFirebaseReady)
        {
            FirebaseAnalytics.LogEvent(RAISE_UP_MAX_PROPERTY, new Parameter[]
           {
                new Parameter(level, maxLevel),
           });
        }
    }

    /// <summary>
    /// Like the stage result, but keyed by tower level, with no chapter, stage or death count.
    /// </summary>
    public static void LogTowerResultEvent(int towerLevel, string result, int usedVideoRevival, int usedPurchaseRevival)
    {
        if (isFirebaseReady)
        {
            FirebaseAnalytics.LogEvent(TOWER_RESULT, new Parameter[]
            {
                new Parameter(tower, towerLevel),
                new Parameter(GameAnalytics.result, result),
                new Parameter(GameAnalytics.usedPurchaseRevival, usedPurchaseRevival),
                new Parameter(GameAnalytics.usedVideoRevival, usedVideoRevival)
            });
        }
    }

    /// <summary>
    /// Uses the same chapter and stage keys as LogPlayStory, so deaths and plays of a stage share
    /// parameter keys.
    /// </summary>
    public static void LogDieAtStageEvent(int chapter, int stage)
    {
        if (isFirebaseReady)
        {
            FirebaseAnalytics.LogEvent(DIE_AT_STAGE, new Parameter[]
           {
                new Parameter(GameAnalytics.chapter, chapter),
                new Parameter(GameAnalytics.stage, stage)
           });
        }
    }
}
