/// <summary>
/// Each name is the file of its clip under Resources/SoundAndMusic/SfxUI/.
/// </summary>
public enum SfxUI
{
    Click,
    Button_play,
    Reward
}
