using System;
using SYTENEX.Common.Pooling;

namespace SYTENEX.Combat
{
    /// <summary>
    /// The pooled effect shown at the center of a character that takes damage.
    /// </summary>
    [Serializable]
    public class DamageEffect
    {
        public ObjectPoolItem effectItem;
    }
}
