/*
 * Boots a gameplay scene: it reads the game mode from config, builds the GameplayModel, wakes the
 * controller and effect manager, and loads the level scene additively. The order matters: Awake
 * calls GameplayController.OnAwake, Start calls OnStart, and InitGame runs only after the level
 * has loaded and the camera has paused for 0.5 s. Other code reaches the manager through the
 * static Instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Com.LuisPedroFonseca.ProCamera2D;
using SYTENEX.Combat;
using SYTENEX.Data;
using SYTENEX.Data.Quest;

namespace SYTENEX.Gameplay
{
	public class GameplayManager : MonoBehaviour
	{
		// Components
		private GameplayController gameController;
		private CombatEffectManager effectManager;
		private InputManager inputManager;

		private static GameplayManager instance;

		public static GameplayManager Instance
		{
			get
			{
				// When no instance is set, for example when accessed before Awake or after
				// OnDestroy, it falls back to searching the scene.
				if (Equals(instance, null))
				{
					instance = FindObjectOfType<GameplayManager>();
				}

				return instance;
			}
		}

		public GameplayController GameController => gameController;

		private GameplayModel model;

		public GameplayModel Model
		{
			get => model;
			set => model = value;
		}

		private static GameMode gameMode;
		public static GameMode GameMode => gameMode;

		/// <summary>
		/// gameMode must be set before InitGameplayModel, which reads it to get the life count.
		/// </summary>
		void Awake()
		{
			instance = this;
			gameMode = ScriptableObjectData.GameplayConfig.GameMode;
			ScriptableObjectData.GameplayPrefabs.PreloadGameplayObject(gameMode);

			InitReferences();
			InitInput();
			InitGameplayModel();
			StartCoroutine(LoadAsyncLevel());
		}

		/// <summary>
		/// Start runs after Awake, so the model exists for OnStart, but the level may still be
		/// loading.
		/// </summary>
		private void Start()
		{
			gameController.OnStart();

			if (gameMode == GameMode.Story)
			{
				GameAnalytics.LogPlayStory(ScriptableObjectData.GameplayConfig.ChapterId
					,ScriptableObjectData.GameplayConfig.MissionId);
			}
			else if (gameMode == GameMode.Tower)
			{
				GameAnalytics.LogPlayTower(ScriptableObjectData.GameplayConfig.TowerLevel);
			}
		}
		
		private void InitGameplayModel()
		// Init configuration for each GameMode
		{
			model = new GameplayModel();
			model.MissionTargets = ScriptableObjectData.StoryMission.GetStoryMissionData(ScriptableObjectData.GameplayConfig.ChapterId
				, ScriptableObjectData.GameplayConfig.MissionId);
			model.RegistedPlayerLife = ScriptableObjectData.GameConfig.GetLifeCountByMode(gameMode);
		}

		void OnDestroy()
		{
			instance = null;
		}

		private void InitReferences()
		{
			if (gameController == null)
			{
				gameController = GetComponent<GameplayController>();
				gameController.OnAwake();
			}

			if (effectManager == null)
			{
				effectManager = GetComponent<CombatEffectManager>();
				effectManager.OnAwake();
			}
		}

		private void InitInput()
		{
			inputManager = GetComponentInChildren<InputManager>();
			inputManager.InitInputs();
		}

		/// <summary>
		/// The camera is disabled for 0.5 s after the level loads, and then InitGame runs. The
		/// gameplay canvas is enabled only when the loading cover's hide callback fires.
		/// </summary>
		private IEnumerator LoadAsyncLevel()
		{
			AsyncOperation async = SceneManager.LoadSceneAsync(ScriptableObjectData.GameplayConfig.GetLevel(), LoadSceneMode.Additive);

			while (!async.isDone)
			{
				yield return null;
			}

			ProCamera2D.Instance.enabled = false;
			
			yield return new WaitForSeconds(0.5f);
			
			ProCamera2D.Instance.enabled = true;
			gameController.InitGame(inputManager);
			ScreenCover.ShowLoading(false, () =>
			{
				gameController.EnableGameplayCanvas(true);
			});
		}

		public void ReplayLevel()
		{
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		}

		/// <summary>
		/// This unloads the level scene first, then reloads the active scene.
		/// </summary>
		private IEnumerator UnloadAsyncLevel()
		{
			AsyncOperation async = SceneManager.UnloadSceneAsync(ScriptableObjectData.GameplayConfig.GetLevel());

			while (!async.isDone)
			{
				yield return null;
			}

			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		}

		/// <summary>
		/// Adds the session's kills to the KillEnemy quest progress. OnGameOverHandler calls it for
		/// both wins and losses.
		/// </summary>
		public void OnGameover(bool isPlayerSuccess)
		{
			DataManager.Instance.GainQuestProcess(QuestId.KillEnemy, model.Kills);
		}
	}
}
