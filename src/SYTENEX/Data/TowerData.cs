/*
 * Serializable save record for tower progress: the moment the player last joined the tower and the
 * highest floor cleared for the first time. AchieveTowerLevel raises that record only when a floor
 * beats it. On such a first clear it also logs an analytics event and forwards the floor to the
 * tower data manager's SubmitRecord.
 */
using System;

namespace SYTENEX.Data {
        
        #region Public Methods
        
        [Serializable]
        public class TowerData : DataObject {

                #region Variables
                private DateTime lastTimeJoinTower;
                private int dailyHighestLevel;
                private int firstClearHighestLevel;
                
                #endregion

                #region Constructor

                public TowerData () {
                        // new DateTime() is DateTime.MinValue, so before any join the stored
                        // moment is the earliest possible date.
                        lastTimeJoinTower = new DateTime();
                }
                
                #endregion
                
                #region Properties

                public int FirstClearHighestLevel { get { return firstClearHighestLevel; } set { firstClearHighestLevel = value; } }
                public DateTime LastTimeJoinTower { get { return lastTimeJoinTower; } set { lastTimeJoinTower = value; } }
                
                #endregion

                public void AchieveTowerLevel (int floorId) {
                        // The comparison is strict: with a record of 5, floor 5 or floor 3 changes
                        // nothing and logs nothing, while floor 6 sets the record to 6.
                        if (floorId > firstClearHighestLevel) {
                                firstClearHighestLevel = floorId;
                                
                                // Log Analytic
                                GameAnalytics.LogFirstClearTowerEvent(floorId);
                                
                                // Submit tower data channel
                                DataManager.Instance.TowerDataManager.SubmitRecord(floorId);
                        }
                }
        }
        #endregion
}
