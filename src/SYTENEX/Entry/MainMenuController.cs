using System;
using SYTENEX.Entry.Character;
using SYTENEX.Entry.Inventory;
using SYTENEX.Entry.Story;
using SYTENEX.Entry.Tower;
using SYTENEX.Entry.View;
using UnityEngine;

namespace SYTENEX.Entry
{
    /// <summary>
    /// Switches the main menu between its mode panels (story, tower, character, inventory) and
    /// opens the settings and subscription panels over them. ModePanel is static, so the selected
    /// mode outlives a gameplay scene and is opened again on the way back.
    /// </summary>
    public class MainMenuController : MonoBehaviour
    {
        [SerializeField] private StoryModeController storyModeController;
        [SerializeField] private TowerModeController towerModeController;
        [SerializeField] private CharacterPanelController characterPanelController;
        [SerializeField] private InventoryPanelController inventoryPanelController;
        [SerializeField] private GameObject settingPanel;
        [SerializeField] private SubscribeIapPanel subscribeIapPanel;

        /// <summary>
        /// None is the menu itself with no mode panel open.
        /// </summary>
        public static ModePanel ModePanel { get; set; }

        /// <summary>
        /// Button handler: closes the open mode panel and opens the one given by its ModePanel
        /// value (0 None, 1 Story, 2 Tower, 3 Character, 4 Inventory).
        /// </summary>
        public void SelectModePanel(int modePanel)
        {
            DisableCurrentModePanel();
            ModePanel = (ModePanel)modePanel;
            OpenSelectedMode();
        }

        /// <summary>
        /// Opening the story or tower panel also sets the game mode a level is started in; None
        /// hides the mode panels.
        /// </summary>
        public void OpenSelectedMode()
        {
            switch (ModePanel)
            {
                case ModePanel.None:
                    storyModeController.SetActive(false);
                    towerModeController.SetActive(false);
                    characterPanelController.SetActive(false);
                    inventoryPanelController.SetActive(false);
                    break;
                case ModePanel.Story:
                    ScriptableObjectData.GameplayConfig.GameMode = GameMode.Story;
                    storyModeController.OpenCurrentPanel();
                    break;
                case ModePanel.Tower:
                    ScriptableObjectData.GameplayConfig.GameMode = GameMode.Tower;
                    towerModeController.SetActive(true);
                    break;
                case ModePanel.Character:
                    characterPanelController.SetActive(true);
                    break;
                case ModePanel.Inventory:
                    inventoryPanelController.SetActive(true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Hides the open mode panel but keeps ModePanel, so OpenSelectedMode brings it back.
        /// </summary>
        public void DisableCurrentModePanel()
        {
            switch (ModePanel)
            {
                case ModePanel.None:
                    break;
                case ModePanel.Story:
                    storyModeController.SetActive(false);
                    break;
                case ModePanel.Tower:
                    towerModeController.SetActive(false);
                    break;
                case ModePanel.Character:
                    characterPanelController.SetActive(false);
                    break;
                case ModePanel.Inventory:
                    inventoryPanelController.SetActive(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Back closes the settings panel again.
        /// </summary>
        public void OpenSettingPanel()
        {
            settingPanel.SetActive(true);
            ApplicationHandler.AddBackPressListenner(() => settingPanel.SetActive(false), settingPanel);
        }

        /// <summary>
        /// The panel shows itself for a known package id; back closes it again.
        /// </summary>
        public void OpenSubscribeItemPanel(string subscribeItemId)
        {
            subscribeIapPanel.OpenSubscribePackage(subscribeItemId);
            ApplicationHandler.AddBackPressListenner(() => subscribeIapPanel.SetActive(false), subscribeIapPanel.gameObject);
        }
    }
}
