/*
 * Owns the user save file and the UserData held in memory. It loads with a fallback: a read that
 * throws or returns null is replaced by a fresh record that is saved at once. The two flag
 * properties write the file only when a set actually changes the stored value.
 */
using SYTENEX.Common;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Data {
        
        #region Public Methods
        public class UserManager {
                
                #region Constants
                
                private const string USER_DATA_FILE = "UserData.binary";
                
                #endregion

                #region Variables

                private UserData userData = new UserData();
                #endregion
                
                #region Constructor

                public UserManager () {
                        
                }
                
                #endregion
                
                #region Methods

                private void SaveData () {
                        DataManager.SaveData(userData, USER_DATA_FILE);
                }
                
                public void LoadData () {
                        try {
                                userData = DataManager.LoadData<UserData>(USER_DATA_FILE);
                        }
                        catch {
                                userData = new UserData();
                                SaveData();
                                return;
                        }
                        
                        if (userData == null) {
                                userData = new UserData();
                                SaveData();
                        }
                }

                public bool IsPurchaseUser {
                        get { return userData.IsPurchaseUser; }
						set { 
							// Comparing first avoids rewriting the file when the value is
							// unchanged.
							if (userData.IsPurchaseUser != value)
							{
								userData.IsPurchaseUser = value;
								SaveData();
							} 
						}
                }  
				
				public bool IsRated {
                        get { return userData.IsRated; }
						set { 
							// The assigned value is ignored: any set, even false, marks the user
							// as rated, and after that no set here can clear the flag.
							if (userData.IsRated != true)
							{
								userData.IsRated = true;
								SaveData();
							} 
						}
                }			
                #endregion
        }
        #endregion
}
