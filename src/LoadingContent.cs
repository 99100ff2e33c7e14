using System;

/// <summary>
/// One loading screen: the Resources path of its picture and the tip shown under it.
/// </summary>
[Serializable]
public class LoadingContent
{
    public LoadingContentType type;
    public string texturePath;
    public string tipContent;
}
