/// <summary>
/// The hero properties that are levelled up, each feeding one stat.
/// </summary>
public enum BaseStatProperty
{
    Attack,
    Defense,
    HP,
    CritRate,
    CritDamage,
    Dodge
}
