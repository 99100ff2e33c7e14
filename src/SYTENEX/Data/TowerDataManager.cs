/*
 * Owns the tower save file and the single TowerData held in memory. LoadData replaces the
 * in-memory default with the file's contents; when reading throws or returns null, it uses a fresh
 * record and saves it at once. Each mutating call (AchieveTowerLevel, UpdateLastTimeJoinTower)
 * writes the whole record back straight away.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Data {
        
        #region Public Methods
        public class TowerDataManager {
                
                #region Constants
                
                private const string TOWER_DATA_FILE = "TowerData.binary";
                
                #endregion

                #region Variables

                private TowerData towerData = new TowerData();

                #endregion
                
                #region Constructor

                public TowerDataManager () {
                        
                }
                
                #endregion
                
                #region Methods

                private void SaveData () {
                        DataManager.SaveData(towerData, TOWER_DATA_FILE);
                }
                
                public void LoadData () {
                        try {
                                towerData = DataManager.LoadData<TowerData>(TOWER_DATA_FILE);
                        }
                        catch {
                                towerData = new TowerData();
                                SaveData();
                                return;
                        }
                        
                        if (towerData == null) {
                                towerData = new TowerData();
                                SaveData();
                        }
                }

                public int FirstClearHighestLevel => towerData.FirstClearHighestLevel;

                /// <summary>
                /// Call when one boss floor is cleared
                /// </summary>
                public void AchieveTowerLevel (int floorId) {
                        towerData.AchieveTowerLevel(floorId);
                        // On a new record, TowerData.AchieveTowerLevel calls SubmitRecord through
                        // DataManager.Instance.TowerDataManager before this save runs. The save
                        // runs even when the floor was not a new record.
                        SaveData();
                }

                public DateTime NextResetMoment () {
                        // Returns the stored last join moment unchanged; no reset time is computed
                        // here.
                        return towerData.LastTimeJoinTower;
                }

                public bool IsPassDailyTower (DateTime current) {
                        // TimeHelper.IsPassedDay decides whether a day boundary lies between the
                        // last join and current.
                        return TimeHelper.IsPassedDay(towerData.LastTimeJoinTower, current);
                }

                public void UpdateLastTimeJoinTower (DateTime joinTime) {
                        towerData.LastTimeJoinTower = joinTime;
                        SaveData();
                }

                public void SubmitRecord (int towerLevelRecord) {
                        // Only logs the floor; nothing is stored or sent from here.
                        Debug.Log("Submit Tower Record " + towerLevelRecord);
                }

                #endregion
        }
        #endregion
}
