using SYTENEX.Common.Pooling;
using UnityEngine;

namespace SYTENEX.Data
{
    /// <summary>
    /// The pooled UI objects that outlive scene loads. Each one handed out is given back with
    /// ObjectPooler.PushDontDestroyObjectItem.
    /// </summary>
    public class DontDestroyObjectItem : ScriptableObject
    {
        [SerializeField] private ObjectPoolItem assetSlotItem;

        /// <summary>
        /// An inactive AssetSlotView object; AssetSlotView.Init parents and shows it.
        /// </summary>
        public GameObject GetAssetSlotItem()
        {
            return ObjectPooler.Instance.GetPooledObject(assetSlotItem);
        }
    }
}
