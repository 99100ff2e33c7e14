/// <summary>
/// The mode a run is played in. None is the unset value; TestScene and LevelDesign are the
/// developers' scenes.
/// </summary>
public enum GameMode
{
    None,
    Story,
    Tower,
    TryWeapon,
    TestScene,
    LevelDesign
}
