// Stand-in for UnityEngine.EventSystems' UIBehaviour and EventSystem (engine not available here): plain components; no input is routed.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
    }
}
