/*
 * Serializable save record of per-user flags; only the purchase and rated flags are exposed,
 * through plain properties that do not save anything themselves.
 */
using System;

namespace SYTENEX.Data {
        
        #region Public Methods
        
        [Serializable]
        public class UserData : DataObject {
                #region Variables
                private string     userName;
                private string     avatarId;
                private bool       isPurchaseUser;
                private bool       isRated;
                #endregion

                #region Constructor

                public UserData () {

                }
                
                #endregion

                #region Properties
        
                public bool IsPurchaseUser { get { return isPurchaseUser; }     set { isPurchaseUser = value; } }
                public bool IsRated        { get { return isRated; }            set { isRated = value; } }

                #endregion
        }
        #endregion
}
