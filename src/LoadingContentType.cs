/// <summary>
/// Picks the loading screen's picture and tip.
/// </summary>
public enum LoadingContentType
{
    Story,
    Tower
}
