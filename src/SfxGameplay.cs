/// <summary>
/// Each name is the file of its clip under Resources/SoundAndMusic/SfxGameplay/.
/// </summary>
public enum SfxGameplay
{
    Chieng,
    Gold_impact,
    Lose,
    Trampolines
}
