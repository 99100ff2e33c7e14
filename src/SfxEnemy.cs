/// <summary>
/// Each name would be the file of its clip under Resources/SoundAndMusic/SfxEnemy/; no script
/// plays an enemy sound yet.
/// </summary>
public enum SfxEnemy
{
}
