namespace SYTENEX.Combat
{
    /// <summary>
    /// What one hit did: blocked by a shield, missed by a dodge, or the health taken, and whether
    /// it was a crit.
    /// </summary>
    public struct DamageResult
    {
        public bool isBlocked;
        public bool isMiss;
        public bool isCrit;
        public float value;
    }
}
