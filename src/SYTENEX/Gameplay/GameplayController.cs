/*
 * Runs one gameplay session: it spawns the hero at the current checkpoint, runs the stopwatch,
 * tracks souls, tokens, loot and kills in the shared GameplayModel, and drives the revival,
 * victory and defeat screens. GameplayManager calls OnAwake, then OnStart, then InitGame once the
 * level scene has loaded. Level objects reach this controller only through static events and
 * static methods, so the checkpoint table, the current checkpoint index and the hero are static;
 * OnAwake resets them and OnDestroy clears them. Reaching the last checkpoint, clearing a tower,
 * or dying with no revival left all raise onGameOver, and its handler saves results and shows the
 * end screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameEvent;
using Com.LuisPedroFonseca.ProCamera2D;
using SYTENEX.Combat;
using SYTENEX.Combat.Events;
using SYTENEX.Data;
using SYTENEX.Data.Quest;
using SYTENEX.Entry.Tower;
using SYTENEX.Gameplay.View;
using SYTENEX.Segment;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;

namespace SYTENEX.Gameplay
{
	public class GameplayController : MonoBehaviour
	{
		/// <summary>
		/// This string is passed to Invoke, so it must match the RevivalAtCheckPoint method name
		/// exactly; renaming that method stops every delayed revival without any compile error.
		/// </summary>
		private const string revivalAtCheckPoint = "RevivalAtCheckPoint";

		/// <summary>
		/// Each event starts with an empty handler so it can be raised without a null check.
		/// OnDestroy sets them to null so handlers of a destroyed controller do not carry over to
		/// the next scene.
		/// </summary>
		public static event OnGameOver onGameOver = (a,b) => {};

		public static event OnPlayerHitClimbBlock onPlayerHitClimbBlock = (a, b, c, d) => { };

		public static event SegmentItemEvent onImpactSegmentItem = (a) => {};
		public static event SegmentItemEvent registerSegmentItem = (a) => {};
		public static event OnPlayerRevial onPlayerRevival = (a) => {};
		public static Action onEnemyDie = () => {};

		/// <summary>
		/// Keyed by CheckPoint.Index. It is static so checkpoints in the additively loaded level
		/// scene can register without holding a reference to this controller.
		/// </summary>
		private static Dictionary<int, CheckPoint> registedCheckPoint = new Dictionary<int, CheckPoint>();
		private static HeroComponentManager hero;
		private GameplayManager gameManager;
		private EventDispatcher eventDispatcher;

		[SerializeField] private Canvas gameplayCanvas;
		[SerializeField] private PauseView pauseView;
		[SerializeField] private GameplayDataView dataView;
		[SerializeField] private VictoryView victoryView;
		[SerializeField] private LoseView loseView;
		[SerializeField] private MoreTryView moreTryView;
		[SerializeField] private DartsChargerView dartsChargerView;
		[SerializeField] private ScreenBloodView screenBloodView;
		[SerializeField] private BossHealthBar bossHealthBar;

		private static int checkPointIndex = 0;

		/// <summary>
		/// This is the number of revivals at a checkpoint that are left before the more-try offer
		/// appears. OnStart overwrites the value from the model, and the setter refreshes the life
		/// display.
		/// </summary>
		private int playerTryLeft = 3;

		public int PlayerTryLeft
		{
			get => playerTryLeft;
			private set
			{
				playerTryLeft = value;
				dataView.UpdatePlayerLifeView(value);
			}
		}

		public DartsChargerView DartsChargerView => dartsChargerView;

		public static int CheckPointIndex => checkPointIndex;
		
		private InputManager inputManager;
		/// <summary>
		/// PauseGame saves the time scale that was in effect, and KeepPlay restores it.
		/// </summary>
		private float currentTimeScale = 1f;
		private BossComponentManager chapterBoss;
		/// <summary>
		/// The stopwatch in DoTimeCounter advances only while this is true. OnHeroDie sets it to
		/// false, and a revival sets it back to true.
		/// </summary>
		private bool isStopWatchActive = true;
		[SerializeField] private TowerEnemySpawner towerEnemySpawner;
		private IEnumerator timerCoroutine;

		/// <summary>
		/// Seconds to wait before the end screen appears: 3 after a win, 1 after a loss.
		/// </summary>
		public static int DELAY_SHOW_GAMEOVER(bool isPlayerWin)
		{
			return isPlayerWin ? 3 : 1;
		}

		/// <summary>
		/// This resets the static state left by an earlier session and subscribes to the static
		/// events. It runs from GameplayManager.Awake, before the level scene loads, so it comes
		/// before any checkpoint or segment item registers.
		/// </summary>
		public void OnAwake()
		{
			eventDispatcher = EventDispatcher.Instance;
			gameManager = GameplayManager.Instance;
			SetTimeScale(1f);
			currentTimeScale = Time.timeScale;
			registedCheckPoint = new Dictionary<int, CheckPoint>();
			checkPointIndex = 0;	

			registerSegmentItem += SegmentItemRegistrationHander;
			onImpactSegmentItem += OnImpactSegmentItemHandler;

			onGameOver += OnGameOverHandler;
			
			moreTryView.responseOnRevival += ResponeOnMoreTryHandler;
			onEnemyDie += OnEnemyDieHandler;
		}

		/// <summary>
		/// This is called from GameplayManager.Start, after the model was built in Awake.
		/// </summary>
		public void OnStart()
		{
			PlayerTryLeft = gameManager.Model.RegistedPlayerLife;
		}

		/// <summary>
		/// The hero spawns at checkpoint index 0, which OnAwake set, before SetCheckPoint(0) runs.
		/// Index 0 can never trigger a win. The stored coroutine reference lets OnGameOverHandler
		/// stop the timer later.
		/// </summary>
		public void InitGame(InputManager inputManager)
		{
			ApplicationHandler.AddBackPressListenner(PauseGame, gameObject);
			this.inputManager = inputManager;
			inputManager.onPauseClicked += PauseGame;
			SpawnHero();
			SetCheckPoint(0);

			if (GameplayManager.GameMode == GameMode.Story)
			{
				dataView.UpdateViewOnStart(gameManager.Model);
			}
			else if(GameplayManager.GameMode == GameMode.Tower || GameplayManager.GameMode == GameMode.TryWeapon)
			{
				towerEnemySpawner.SetUpTowerConfig(ScriptableObjectData.GameplayConfig.GetTowerLevelConfig());
				towerEnemySpawner.StartLevel();
			}

			timerCoroutine = DoTimeCounter();
			StartCoroutine(timerCoroutine);
		}

		public void SpawnHero()
		{
			// For example, HeroId 2 loads "Prefab/Character/Hero/Hero2/Hero2" from Resources.
			string path = $"Prefab/Character/Hero/Hero{ScriptableObjectData.GameplayConfig.HeroId}/Hero{ScriptableObjectData.GameplayConfig.HeroId}";
			GameObject prefab = Resources.Load<GameObject>(path);

			// If the prefab is missing, hero stays null and none of the listeners below are
			// attached.
			if (prefab == null)
			{
				Debug.LogError("Cannot load mainHero");
				return;
			}

			hero = Instantiate(prefab).GetComponent<HeroComponentManager>();
			hero.InitAwake(inputManager);
			hero.StatManager.onHealthChanged += dataView.UpdatePlayerHealthView;
			ProCamera2D.Instance.AddCameraTarget(hero.Transform, 1, 1, 0, new Vector2(0, 1.5f));
			hero.Transform.position = GetCheckPointPosition();

			hero.Intro();
			hero.StatManager.AddRunOutOfHealthListener(OnHeroDie);
			hero.StatManager.AddOnHitListener(OnHeroBeHit);
			var gameplayAudioListener = GetComponentInChildren<GameplayAudioListener>();
			gameplayAudioListener.Init(hero.Transform);
		}

		private void OnHeroBeHit(int priority)
		{
			screenBloodView.DoBlood();
		}

		/// <summary>
		/// Each death stops the stopwatch and adds to DieCount. It then either schedules
		/// RevivalAtCheckPoint after 1 second or ends the game as a loss with direction 0.
		/// </summary>
		private void OnHeroDie()
		{
			screenBloodView.DoBlood();
			isStopWatchActive = false;
			gameManager.Model.DieCount++;
			LogDieStageEvent();
			if (IsAvailableToRevival())
			{
				Invoke(revivalAtCheckPoint, 1f);
			}
			else
			{
				onGameOver(false, 0);
			}
		}

		/// <summary>
		/// This clears the static events so the next session's level objects cannot reach this
		/// destroyed instance. It also restores time scale 1 in case the scene ends while paused or
		/// in slow motion.
		/// </summary>
		private void OnDestroy()
		{
			onGameOver = null;
			onImpactSegmentItem = null;
			onPlayerHitClimbBlock = null;
			registerSegmentItem = null;

			onPlayerRevival = null;
			hero = null;
			onEnemyDie = null;

			SetTimeScale(1f);

			if (eventDispatcher != null)
			{
				eventDispatcher.RemoveListener<PlayerReachBossPointEvent>(OnPlayerReachBossPoint);
			}

			AdsManager.DestroyInterstitialAd();
		}

		private void SetTimeScale(float timeScale)
		{
			Time.timeScale = timeScale;
		}

		/// <summary>
		/// The end-screen coroutine is started first, but it yields on its delay at once, so the
		/// mode-specific saving below finishes before any result view appears.
		/// </summary>
		private void OnGameOverHandler(bool isPlayerSuccess, int direction)
		{
			LogAnalyticGameResult(GameplayManager.GameMode, isPlayerSuccess ? GameAnalytics.win : GameAnalytics.lose);
			
			StartCoroutine(DoShowGameOverView(isPlayerSuccess));

			if (GameplayManager.GameMode == GameMode.Story)
			{
				StopCoroutine(timerCoroutine);
				if (isPlayerSuccess)
				{
					// This reads key Count - 1, which is the last checkpoint when indices run
					// without gaps from 0. The camera then stops following the hero and frames
					// that checkpoint.
					Transform lastCheckPoint = registedCheckPoint[registedCheckPoint.Count - 1].transform;

					ProCamera2D.Instance.RemoveAllCameraTargets(0);
					ProCamera2D.Instance.AddCameraTarget(lastCheckPoint, 1f, 1f, 0, new Vector2(0, 1.5f));

					DataManager.Instance.GainQuestProcess(QuestId.ClearStory, 1);
					int evaluationStar = gameManager.Model.SummaryMissionResult();
					DataManager.Instance.StoryDataManager.RecordStagePoint(ScriptableObjectData.GameplayConfig.ChapterId, ScriptableObjectData.GameplayConfig.MissionId, evaluationStar);
					SaveLootItemToData();
				}
			}
			else if (GameplayManager.GameMode == GameMode.Tower)
			{
				towerEnemySpawner.StopFallingStone();
				towerEnemySpawner.StopSpawnEnemy();
				if (isPlayerSuccess)
				{
					// ClaimTowerReward runs before AchieveTowerLevel records this floor, so the
					// reward check sees the progress from before this clear.
					int floorId = ScriptableObjectData.GameplayConfig.TowerLevel;
					ClaimTowerReward(floorId);
					DataManager.Instance.TowerDataManager.AchieveTowerLevel(floorId);
					StopCoroutine(timerCoroutine);
					DataManager.Instance.GainQuestProcess(QuestId.ClearTower, 1);
					SaveLootItemToData();
				}
			}
			GameplayManager.Instance.OnGameover(isPlayerSuccess);
		}
		
		/// <summary>
		/// For Video, revival happens only inside the ad's success callback; a failed ad just shows
		/// a toast and leaves the view open. For Purchase, the cost depends on RevivalCount; if the
		/// player cannot afford it, nothing happens and the view stays open. Decline ends the game
		/// as a loss.
		/// </summary>
		private void ResponeOnMoreTryHandler(RevivalResponse response)
		{
			switch (response)
			{
				case RevivalResponse.Video:
					if(AdsManager.IsVideoRewardAvailable(AdsManager.VIDEO_REWARD_ADS))
                    {
						AdsManager.ShowVideoRewardedAds(AdsManager.VIDEO_REWARD_ADS,() => 
						{
							OnRevivalSuccess();
							gameManager.Model.VideoRevivelUsed++;
							GameAnalytics.LogEvent("VideoRevival");
						},()=> 
						{
							ScreenCover.ShowToast("Failed to show ads!");
						});
                    }
                    else
                    {
						ScreenCover.ShowToast("Video is not ready!");
					}
					break;
				case RevivalResponse.Purchase:
					AssetStruct cost = ScriptableObjectData.GameConfig.RevivalCost(gameManager.Model.RevivalCount);
					
					if (DataManager.Instance.PlayerResourceManager.IsAssetAvailable(cost))
					{
						DataManager.Instance.PlayerResourceManager.ConsumeAsset(cost);
						OnRevivalSuccess();
						gameManager.Model.PurchaseRevivalUsed++;
					}
					
					break;
				case RevivalResponse.Decline:
					onGameOver.Invoke(false, 0);
					moreTryView.EnableView(false);
					break;
				default:
					throw new ArgumentOutOfRangeException(response.ToString());
			}
		}

		private void OnRevivalSuccess()
		{
			moreTryView.EnableView(false);
			inputManager.EnableView(true);
			// This sets one more try than the registered life because RevivalAtCheckPoint, invoked
			// 0.3 s later, takes one away as it revives. For example, with a registered life of 3
			// the value goes 3 → 4 → 3.
			PlayerTryLeft = gameManager.Model.RegistedPlayerLife + 1;
			Invoke(revivalAtCheckPoint, 0.3f);
		}

		/// <summary>
		/// An interstitial ad shows only if one is available, stage 1-3 is passed, the user is not
		/// a purchaser and the mode is not TryWeapon; after it there is an extra 1 s wait.
		/// TryWeapon skips the result views and returns to the main menu behind a loading screen.
		/// </summary>
		private IEnumerator DoShowGameOverView(bool isPlayerSuccess)
		{
			yield return new WaitForSeconds(DELAY_SHOW_GAMEOVER(isPlayerSuccess));

			if (AdsManager.IsInterstitialAdAvailable() && DataManager.Instance.StoryDataManager.IsStagePassed(1, 3)
			    && !DataManager.Instance.UserManager.IsPurchaseUser && GameplayManager.GameMode != GameMode.TryWeapon)
			{
				AdsManager.ShowInterstitialIfAvailable();
				yield return new WaitForSeconds(1f);
			}
			pauseView.EnableView(false);
			dataView.EnableView(false);
			inputManager.EnableView(false);
			SoundManager.Instance.StopSceneMusic();

			if (GameplayManager.GameMode == GameMode.TryWeapon)
			{
				ScreenCover.Instance.SetLoadingTextureType(LoadingContentType.Tower);

				ScreenCover.ShowLoading(true, () =>
				{
					towerEnemySpawner.StopFallingStone();
					towerEnemySpawner.StopSpawnEnemy();
					GameplayManager.Instance.GameController.BackToMenu(true);
				}, 1f, true);
			}
			else
			{
				if (isPlayerSuccess)
				{
					victoryView.EnableView(true);
					if (GameplayManager.GameMode == GameMode.Story)
					{
						victoryView.SumaryMission(gameManager.Model);
					}
				}
				else
				{
					loseView.EnableView(true);
					dataView.EnableView(false);
					SoundManager.Instance.PlaySfxGameplay(SfxGameplay.Lose);
				}
			}

		}

		/// <summary>
		/// Duplicate indices are ignored, so the first checkpoint registered with an index keeps
		/// its slot.
		/// </summary>
		public static void RegistCheckPoint(CheckPoint cp)
		{
			if (!registedCheckPoint.ContainsKey(cp.Index))
			{
				registedCheckPoint.Add(cp.Index, cp);
			}
		}

		/// <summary>
		/// Indices that are not registered are ignored. Reaching key Count - 1 wins the game,
		/// except at index 0. For example, with checkpoints 0 to 4 registered, SetCheckPoint(4, d)
		/// raises onGameOver(true, d).
		/// </summary>
		public static void SetCheckPoint(int index, int direction = 0)
		{
			if (registedCheckPoint.ContainsKey(index))
			{
				checkPointIndex = index;

				if (index == registedCheckPoint.Count - 1 && index > 0)
				{
					onGameOver?.Invoke(true, direction);
				}
			}
		}

		/// <summary>
		/// This is invoked by name through revivalAtCheckPoint. With tries left, it takes one away
		/// and restores the hero at the current checkpoint. At zero tries, it disables input and
		/// opens the more-try view, showing the cost for the current RevivalCount and offering
		/// video only while RevivalCount is below MaxRevivalByVideo.
		/// </summary>
		public void RevivalAtCheckPoint()
		{
			if (playerTryLeft == 0)
			{
				inputManager.EnableView(false);
				int revivalCount = gameManager.Model.RevivalCount;
				moreTryView.ShowRevival(ScriptableObjectData.GameConfig.RevivalCost(revivalCount), revivalCount < ScriptableObjectData.GameConfig.MaxRevivalByVideo);
			}
			else
			{
				PlayerTryLeft--;
				Vector3 revivalPosition = GetCheckPointPosition();
				hero.gameObject.SetActive(true);
				hero.Transform.position = revivalPosition;
				hero.Revival();
				registedCheckPoint[checkPointIndex].ActiveFx();
				isStopWatchActive = true;
				onPlayerRevival?.Invoke(checkPointIndex);
				SoundManager.Instance.PlaySfxCharacter(SfxCharacter.Revival);
			}
		}

		/// <summary>
		/// The position is offset 0.3 units along Vector3.back, toward negative z. If the current
		/// index is not registered, it returns the origin.
		/// </summary>
		public static Vector3 GetCheckPointPosition()
		{
			if (registedCheckPoint.ContainsKey(checkPointIndex))
			{
				return registedCheckPoint[checkPointIndex].transform.position + Vector3.back * 0.3f;
			}

			return Vector3.zero;
		}

		/// <summary>
		/// Presets with zero duration or zero strength are not added.
		/// </summary>
		public void AddCameraShakeConfig(ShakePreset shakePreset)
		{
			if (shakePreset.Duration > 0 && shakePreset.Strength != Vector3.zero)
			{
				ProCamera2DShake.Instance.ShakePresets.Add(shakePreset);
			}
		}

		public static void InvokeClimbBlockHit(IImpactableObject hitPlayer, Transform climbStartPoint, Transform climbMidPoint, Transform climbEndPoint)
		{
			onPlayerHitClimbBlock.Invoke(hitPlayer, climbStartPoint, climbMidPoint, climbEndPoint);
		}

		public void EnableGameplayCanvas(bool isEnable)
		{
			gameplayCanvas.enabled = isEnable;
		}

		/// <summary>
		/// The saved scale may be 0.3 if the game is paused during slow motion; KeepPlay restores
		/// that value.
		/// </summary>
		public void PauseGame()
		{
			if (pauseView != null)
			{
				currentTimeScale = Time.timeScale;
				SetTimeScale(0);
				inputManager.EnableView(false);
				pauseView.EnableView(true);
			}
			else
			{
				Debug.LogError("PauseView null");
			}
		}

		public void KeepPlay()
		{
			if (pauseView != null)
			{
				SetTimeScale(currentTimeScale);
				inputManager.EnableView(true);
				pauseView.EnableView(false);
				ApplicationHandler.AddBackPressListenner(PauseGame, gameObject);
			}
			else
			{
				Debug.LogError("PauseView null");
			}
		}

		public void BackToMenu(bool isBackToMainMenu = false)
		{
			if (isBackToMainMenu)
			{
				Entry.MainMenuController.ModePanel = Entry.ModePanel.None;
			}
			SceneManager.LoadScene("Main");
		}

		public void Retry()
		{
			EnableGameplayCanvas(false);
			Time.timeScale = 1;
			hero.gameObject.SetActive(false);
			inputManager.EnableView(false);
			pauseView.EnableView(false);
			victoryView.EnableView(false);
			ScreenCover.ShowLoading(true, () =>
			{
				SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

            }, 0, false);
		}

		/// <summary>
		/// When NextLevelInChapter returns true, the gameplay scene reloads behind a loading
		/// screen; otherwise the loading screen leads back to the Main scene.
		/// </summary>
		public void NextMission()
		{
			EnableGameplayCanvas(false);
			bool isNextLevelInTheSameChapter = ScriptableObjectData.GameplayConfig.NextLevelInChapter();

			if (isNextLevelInTheSameChapter)
			{
				ScreenCover.ShowLoading(true, () => 
				{
					hero.gameObject.SetActive(false);
					inputManager.EnableView(false);
					pauseView.EnableView(false);
					victoryView.EnableView(false);
					SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
				}, 0, false);
			}
			else
			{
				ScreenCover.ShowLoading(true, () =>
				{
					BackToMenu(false);
				}, 0, true);
			}
		}

		/// <summary>
		/// When LastLevelInChapter returns true, the active scene reloads at once with no loading
		/// screen; otherwise it goes back to the Main scene.
		/// </summary>
		public void LastMission()
		{
			bool isLastLevel = ScriptableObjectData.GameplayConfig.LastLevelInChapter();

			if (isLastLevel)
			{
				hero.gameObject.SetActive(false);
				inputManager.EnableView(false);
				pauseView.EnableView(false);
				loseView.EnableView(false);
				SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
			}
			else
			{
				BackToMenu(false);
			}
		}

		public static bool IsNearByPlayer(Vector3 position)
		{
			if (hero == null)
			{
				return false;
			}

			// 400 is a squared distance, so this checks for a position within 20 units of the
			// hero.
			return (position - hero.Transform.position).sqrMagnitude < 400f;
		}

		/// <summary>
		/// OnDestroy removes the boss-point listener added here.
		/// </summary>
		public void AssignBossChapter(BossComponentManager chapterBoss)
		{
			this.chapterBoss = chapterBoss;
			eventDispatcher.AddListener<PlayerReachBossPointEvent>(OnPlayerReachBossPoint);
		}

		public static void OnImpactSegmentItem(SegmentItem item)
		{
			onImpactSegmentItem(item);
		}

		public static void ReportEnemyDie()
		{
			onEnemyDie();
		}

		public static void RegisterASegmentItem(SegmentItem registedItem)
		{
			registerSegmentItem(registedItem);
		}

		/// <summary>
		/// Only soul, token and loot items change the model; the other known types are ignored and
		/// any unknown type throws. The loot view refreshes only when AddLootedItem returns true.
		/// </summary>
		private void OnImpactSegmentItemHandler(SegmentItem item)
		{
			switch (item.Type)
			{
				case SegmentObjectType.None:
				case SegmentObjectType.Trap:
				case SegmentObjectType.Enemy:
				case SegmentObjectType.CheckPoint:
					break;
				case SegmentObjectType.MissionSoul:
					gameManager.Model.AddCollectedSoul(item.Value);
					dataView.UpdateMissionSoulView(gameManager.Model.CollectedSoul, gameManager.Model.TargetSoul);
					break;
				case SegmentObjectType.MissionToken:
					gameManager.Model.AddCollectedToken(item.Value);
					dataView.UpdateMissionTokenView(gameManager.Model.CollectedToken, gameManager.Model.TargetToken);
					break;
				case SegmentObjectType.LootItem:
					if (gameManager.Model.AddLootedItem(item.GetLootItem()))
					{
						dataView.UpdateLootItemsView(gameManager.Model.LootItems);
					}
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void SegmentItemRegistrationHander(SegmentItem registedItem)
		{
			gameManager.Model.RegisterSegmentItem(registedItem);
		}

		/// <summary>
		/// After 2 s, it requests an interstitial ad for users who have not purchased. In Story
		/// mode it counts up once per second while the stopwatch is on and otherwise idles in 1 s
		/// steps until OnGameOverHandler stops it. In Tower mode it counts down from SaveTime, for
		/// example showing 60, 59 … 0, then calls SaveTimeOver. In TryWeapon mode it ends after the
		/// ad request.
		/// </summary>
		private IEnumerator DoTimeCounter()
		{
			yield return WaitForSec.Wait(2f);
			
			if (!DataManager.Instance.UserManager.IsPurchaseUser)
			{
				AdsManager.RequestInterstitialAd();
			}

			if (GameplayManager.GameMode == GameMode.Story)
			{
				while (true)
				{
					while (isStopWatchActive)
					{
						gameManager.Model.TimePassInsec++;
						dataView.UpdateGameTimer(gameManager.Model.TimePassInsec);
						yield return WaitForSec.Wait(1f);
					}

					yield return WaitForSec.Wait(1f);
				}
			}
			else if(GameplayManager.GameMode == GameMode.Tower)
			{
				int saveTime = ScriptableObjectData.GameplayConfig.GetTowerLevelConfig().SaveTime;
				dataView.UpdateGameTimer(saveTime);
				
				while (saveTime > 0)
				{
					while (isStopWatchActive && saveTime > 0)
					{
						saveTime--;
						dataView.UpdateGameTimer(saveTime);
						yield return WaitForSec.Wait(1f);
					}

					yield return WaitForSec.Wait(1f);
				}
				towerEnemySpawner.SaveTimeOver();
			}
		}

		private void OnEnemyDieHandler()
		{
			gameManager.Model.Kills++;
			dataView.UpdateKillsView(gameManager.Model.Kills, gameManager.Model.TargetKills);
		}

		/// <summary>
		/// This subtracts revertCount with no lower clamp, then refreshes the kill display.
		/// </summary>
		public void RevertKills(int revertCount)
		{
			gameManager.Model.Kills -= revertCount;
			dataView.UpdateKillsView(gameManager.Model.Kills, gameManager.Model.TargetKills);
		}

		/// <summary>
		/// Each looted asset is granted first, and the player resources are then saved once.
		/// </summary>
		private void SaveLootItemToData()
		{
			List<AssetStruct> lootedItems = gameManager.Model.LootItems;
			for (int i = 0; i < lootedItems.Count; i++)
			{
				DataManager.Instance.PlayerResourceManager.GainAsset(lootedItems[i], false, false);
			}
			DataManager.Instance.PlayerResourceManager.SaveData();
		}

		/// <summary>
		/// In Tower mode only losses are logged. Modes other than Story and Tower log nothing.
		/// </summary>
		private void LogAnalyticGameResult(GameMode gameMode, string result)
		{
			if (gameMode == GameMode.Story)
			{
				GameAnalytics.LogStageResultEvent(ScriptableObjectData.GameplayConfig.ChapterId, ScriptableObjectData.GameplayConfig.MissionId, result
					, gameManager.Model.DieCount, gameManager.Model.VideoRevivelUsed, gameManager.Model.PurchaseRevivalUsed);	
			}
			else if (gameMode == GameMode.Tower)
			{
				if (result == GameAnalytics.lose)
				{
					GameAnalytics.LogTowerFail(ScriptableObjectData.GameplayConfig.TowerLevel);
				}
			}
		}
		
		/// <summary>
		/// The boss bar is set up only if AssignBossChapter ran earlier; otherwise an error is
		/// logged.
		/// </summary>
		private void OnPlayerReachBossPoint(PlayerReachBossPointEvent @event)
		{
			if (chapterBoss == null)
			{
				Debug.LogError("BossChapter null");
				return;
			}
			
			bossHealthBar.SetBossInfo(chapterBoss.BossName, chapterBoss.BossAvatar);
			bossHealthBar.SetTarget(chapterBoss);
		}
		
		private void LogDieStageEvent()
		{
			GameAnalytics.LogDieAtStageEvent(ScriptableObjectData.GameplayConfig.ChapterId, ScriptableObjectData.GameplayConfig.MissionId);
		}
		
		/// <summary>
		/// Revival is refused when RevivalCount has reached MaxRevivalCount with no tries left, or
		/// in Tower mode when the save time is over with no tries left. A true result can still
		/// lead only to the more-try view. For example, with 0 tries, RevivalCount 2 and a maximum
		/// of 2, it returns false and the game ends.
		/// </summary>
		private bool IsAvailableToRevival()
		{
			bool isExceedMaxRevivalCount = gameManager.Model.RevivalCount >= ScriptableObjectData.GameConfig.MaxRevivalCount
			                               && playerTryLeft <= 0;
			if (isExceedMaxRevivalCount)
			{
				return false;
			}

			bool isSaveTimeLimitOver = GameplayManager.GameMode == GameMode.Tower && towerEnemySpawner.IsSaveTimeOver
			                           && playerTryLeft == 0;
			if (isSaveTimeLimitOver)
			{
				return false;
			}
			return true;
		}
		
		public void ClearTower()
		{
			onGameOver.Invoke(true, 0);
		}

		/// <summary>
		/// Rewards are granted only when the floor is above FirstClearHighestLevel, but the victory
		/// view lists them either way, and the data is saved in both cases.
		/// </summary>
		private void ClaimTowerReward(int floorId)
		{
			List<AssetStruct> rewards = TowerRewardConfig.GetClearReward(floorId);
			if (floorId > DataManager.Instance.TowerDataManager.FirstClearHighestLevel)
			{
				foreach (AssetStruct reward in rewards)
				{
					DataManager.Instance.PlayerResourceManager.GainAsset(reward, false, false);
				}	
			}

			DataManager.Instance.PlayerResourceManager.SaveData();
			victoryView.SetTowerRewards(rewards);
		}

		/// <summary>
		/// The coroutine runs on this component, so destroying the controller stops it before the
		/// time scale is restored; OnDestroy then resets the scale to 1.
		/// </summary>
		public void DoSlowMotionEffect(float duration)
		{
			StartCoroutine(DoSlowMotionEffectCoroutine(duration));
		}

		private IEnumerator DoSlowMotionEffectCoroutine(float duration)
		{
			Time.timeScale = 0.3f;
			SoundManager.Instance.SetPitch(0.5f);
			// Realtime wait, so the duration is real seconds despite the 0.3 time scale.
			// Afterwards the scale goes to 1, not to any earlier value; under the pause view it
			// stays 0 and KeepPlay restores the 1.
			yield return new WaitForSecondsRealtime(duration);
			if (Time.timeScale == 0f)
				currentTimeScale = 1f;
			else
				Time.timeScale = 1f;
			SoundManager.Instance.SetPitch(1f);
		}
	}
}
