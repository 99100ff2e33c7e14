// Stand-in for UnityEngine's Sprite (engine not available here): a blank named asset.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
