/// <summary>
/// Cast to int for the hero animator's "WeaponType" parameter. Hero_1 names the first hero's
/// starting weapon type, the sword, and is the same value.
/// </summary>
public enum WeaponType
{
    Sword,
    Spear,
    Hero_1 = Sword
}
