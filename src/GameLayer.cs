/// <summary>
/// String names for the gameplay, UI, overlay and effect layers.
/// </summary>
public class GameLayer
{
    public const string GAMEPLAY = "Gameplay";
    public const string UI = "UI";
    public const string OVERLAY = "Overlay";
    public const string EFFECT = "Effect";
}
