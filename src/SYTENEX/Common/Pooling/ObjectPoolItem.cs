using System;
using UnityEngine;

namespace SYTENEX.Common.Pooling
{
    /// <summary>
    /// A prefab to pool. Objects made from the same prefab share one pool, whichever item names
    /// it.
    /// </summary>
    [Serializable]
    public class ObjectPoolItem
    {
        public GameObject poolItem;
        /// <summary>
        /// How many objects PreloadObjectPoolItem makes ready ahead of use.
        /// </summary>
        public int amountToPool;
    }
}
