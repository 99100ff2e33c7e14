namespace SYTENEX.Combat
{
    /// <summary>
    /// Anything a skill, projectile or trap can hit. Components is null for objects that are not
    /// characters.
    /// </summary>
    public interface IImpactableObject
    {
        IComponentManager Components { get; }
        void GetDamaged(Damage damage);
    }
}
