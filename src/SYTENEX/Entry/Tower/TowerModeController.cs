using System.Collections.Generic;
using SYTENEX.Data;
using SYTENEX.Entry.View.Tower;
using UnityEngine;

namespace SYTENEX.Entry.Tower
{
    /// <summary>
    /// Menu side of the tower mode. It builds one floor button per floor once, and every time it
    /// is shown it marks the cleared floors, scrolls to the next uncleared floor and selects it.
    /// The selected floor's rewards are shown in the floor info, whose play button starts it.
    /// </summary>
    public class TowerModeController : MonoBehaviour
    {
        [SerializeField] private FloorTower floorTowerPrefab;
        [SerializeField] private RectTransform floorAnchor;
        [SerializeField] private ScrollTower scrollTower;
        [SerializeField] private FloorInfo floorInfo;

        private readonly List<FloorTower> floors = new List<FloorTower>();
        private int availableFloor = 1;
        private int selectedFloor = 1;

        private void Awake()
        {
            InitFloors();
        }

        private void OnEnable()
        {
            ShowAvailableFloor();
        }

        /// <summary>
        /// Floors 1..MAX_AVAILABLE_FLOOR. Each new floor goes first among its siblings, so the
        /// highest floor ends on top. Every fifth floor holds a boss or mini boss and is marked.
        /// </summary>
        private void InitFloors()
        {
            for (int floorId = 1; floorId <= TowerConfig.MAX_AVAILABLE_FLOOR; floorId++)
            {
                FloorTower floor = Instantiate(floorTowerPrefab);
                floor.InitFloor(this, floorAnchor);
                floor.SetUpFloorView(floorId, floorId % 5 == 0);
                floors.Add(floor);
            }

            scrollTower.InitTower(floors.Count);
        }

        /// <summary>
        /// The next floor above the highest one cleared, capped at the top floor. Setting it on
        /// the scroll view scrolls there, and the scroll view calls GotoCurrentAvailableFloor.
        /// </summary>
        private void ShowAvailableFloor()
        {
            availableFloor = Mathf.Min(DataManager.Instance.TowerDataManager.FirstClearHighestLevel + 1, floors.Count);
            foreach (FloorTower floor in floors)
            {
                floor.UpdateStatusView(availableFloor);
            }

            floorInfo.AvailableFloor = availableFloor;
            scrollTower.AvailableFloor = availableFloor;
        }

        public void GotoCurrentAvailableFloor()
        {
            SelectFloor(availableFloor);
        }

        /// <summary>
        /// FloorInfo reads a floor's rewards from TowerRewardConfig and GameLootConfig by its id;
        /// it does not read the FloorReward argument.
        /// </summary>
        public void SelectFloor(int floorId)
        {
            selectedFloor = floorId;
            floorInfo.ShowFloorInfo(floorId, null);
        }

        /// <summary>
        /// Play button of the floor info: starts the selected floor in tower mode.
        /// </summary>
        public void PlaySelectedFloor()
        {
            ScriptableObjectData.GameplayConfig.GameMode = GameMode.Tower;
            ScriptableObjectData.GameplayConfig.TowerLevel = selectedFloor;
            ScreenCover.Instance.SetLoadingTextureType(LoadingContentType.Tower);
            EntryController.Instance.SetUpHeroGameplayConfig();
            EntryController.Instance.LoadGameplayFromConfig();
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
