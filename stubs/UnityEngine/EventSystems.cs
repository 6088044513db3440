// Stand-in for UnityEngine.EventSystems: the UI component base, the EventSystem and the raycaster base; no input is routed.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
    }
}
