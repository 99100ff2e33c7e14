/*
 * Acts as the persistent root of the entry menu. Awake publishes the instance, subscribes to shop
 * purchase events and keeps the canvas alive across scene loads. Other entry panels reach it
 * through Instance to open settings, go back, toggle the top bar or pass on the end of a story
 * video. Leaving for gameplay only hides it, and Reactive brings it back, reopening the selected
 * mode and sometimes the rate panel.
 */
using DG.Tweening;
using SYTENEX.Data;
using SYTENEX.Entry.Character;
using SYTENEX.Entry.Story;
using SYTENEX.UI.Shop;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameEvent;
using SYTENEX.Common.Pooling;

namespace SYTENEX.Entry
{
   public class EntryController : MonoBehaviour
   {
      private Canvas canvas;
      [SerializeField] private MainMenuController mainController;
      [SerializeField] private StoryModeController storyModeController;
      [SerializeField] private CharacterPanelController characterPanelController;
      [SerializeField] private ShopPanel shopPanel;
      [SerializeField] private EntryModelController entryModelCharacter;
      [SerializeField] private RatePanel ratePanel;
      [SerializeField] private EntryTopBarController entryTopBar;
      /// <summary>
      /// Static, so it is shared by all instances and kept across scene loads. Reactive counts it
      /// up and sets it back to 0 at each third call.
      /// </summary>
      public static int reactiveCounter = 0;
      private Tweener btnFreeCoinTweener;

      public static EntryController Instance { get; private set; }
      public StoryModeController StoryModeController => storyModeController;
      public EntryModelController EntryModelCharacter => entryModelCharacter;

      public MainMenuController MainMenuController => mainController;

      private void Awake()
      {
         Instance = this;
         // Any AssetBuyClickedEvent, such as one sent by the top bar's buy buttons, opens the shop
         // on that asset's tab through OnAssetBuyClicked.
         EventDispatcher.Instance.AddListener<AssetBuyClickedEvent>(OnAssetBuyClicked);
         // The object outlives scene changes, so the canvas camera must be bound again after every
         // load, which the sceneLoaded handler below does.
         DontDestroyOnLoad(gameObject);
         canvas = GetComponent<Canvas>();
         SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
      }

      private void SceneManagerOnSceneLoaded(Scene arg0, LoadSceneMode arg1)
      {
         GetCameraRenderer();
      }

      private void OnEnable()
      {
         GetCameraRenderer();
      }

      private void GetCameraRenderer()
      {
         // A Camera.main from an earlier scene is gone after a load. This picks the current main
         // camera, both on scene load and on enable.
         canvas.worldCamera = Camera.main;
      }

      private void OnAssetBuyClicked(AssetBuyClickedEvent @event)
      {
         shopPanel.SetActive(true);
         shopPanel.OpenShopTab(@event.AssetId, AssetType.Asset);
         MainMenuController.DisableCurrentModePanel();
         // The back handler is tied to the shop object. Pressing back closes the shop and restores
         // the mode panel that was hidden above.
         ApplicationHandler.AddBackPressListenner(() =>
         {
            shopPanel.SetActive(false);
            MainMenuController.OpenSelectedMode();
         }, shopPanel.gameObject);
      }

      private void Start()
      {
         OpenPanel();
      }

      public void SelectMode()
      {
      }


      public void SelectLevel()
      {
      }


      public void EnableEntryTopBar(bool isEnable)
      {
         entryTopBar.SetActive(isEnable);
      }

      public void OnFinishStoryMovie()
      {
         storyModeController.OnFinishStoryVideo();
      }

      public void OnBackScreen()
      {
         ApplicationHandler.InvokeBack();
      }

      public void SetActive(bool isActive)
      {
         gameObject.SetActive(isActive);
      }

      public void Reactive()
      {
         SetActive(true);
         OpenPanel();
         reactiveCounter++;
         // For example, the 3rd, 6th and 9th reactivations reach the rating check, because the
         // counter is set back to 0 inside this branch.
         if (reactiveCounter % 3 == 0)
         {
            reactiveCounter = 0;
            // The rate panel shows only to users who have not rated and who have passed stage (1,
            // 6) according to the story data.
            if (!DataManager.Instance.UserManager.IsRated && DataManager.Instance.StoryDataManager.IsStagePassed(1, 6))
            {
               ratePanel.SetActive(true);
            }
         }
      }

      public void OpenPanel()
      {
         // At the menu root, back asks the player to confirm quitting the application. The handler
         // is keyed to this object.
         ApplicationHandler.AddBackPressListenner(() =>
         {
            ScreenCover.ShowConfirm("QUIT GAME?", "Do you want to quit the game?", Application.Quit, null);
         }, gameObject);
         MainMenuController.OpenSelectedMode();
         entryTopBar.SetActive(true);
      }

      public void OpenSettingPanel()
      {
         MainMenuController.OpenSettingPanel();
      }
      
      public void SetUpHeroGameplayConfig()
      {
         // The weapon type, weapon id and costume id are all read for the currently selected hero
         // and then copied into the gameplay config.
         var selectedHeroId = DataManager.Instance.HeroDataManager.GetSelectedHero();
         var selectedWeaponType = DataManager.Instance.HeroDataManager.GetSelectedWeaponType(selectedHeroId);
         var selectedWeaponId = DataManager.Instance.HeroDataManager.GetSelectedWeaponId(selectedHeroId);
         var selectedCostumeId = DataManager.Instance.HeroDataManager.GetSelectedCostumeId(selectedHeroId);
         ScriptableObjectData.GameplayConfig.SetUpHeroConfig(selectedHeroId, selectedWeaponType, selectedWeaponId, selectedCostumeId);
      }

      public void LoadGameplayFromConfig()
      {
         // The Gameplay scene is loaded from the loading cover's callback. This menu is then only
         // hidden, not destroyed, so Reactive can show it again.
         ScreenCover.ShowLoading(true, () => { SceneManager.LoadScene("Gameplay"); }, 2f, false);
         SoundManager.Instance.StopSceneMusic();
         SetActive(false);
         SoundManager.Instance.PlaySfxUI(SfxUI.Button_play);
      }
   }
}
