/// <summary>
/// Each name is the file of its clip under Resources/SoundAndMusic/Character/.
/// </summary>
public enum SfxCharacter
{
    Foot_step,
    Jump,
    Jump_2,
    Landing,
    Dash,
    Revival
}
