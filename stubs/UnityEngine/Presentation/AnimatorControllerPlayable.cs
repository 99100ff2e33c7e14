// Stand-in for UnityEngine.Experimental.Director's AnimatorControllerPlayable (engine not available here): an empty handle.
namespace UnityEngine.Experimental.Director
{
    public struct AnimatorControllerPlayable
    {
    }
}
