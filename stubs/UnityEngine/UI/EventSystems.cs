// Stand-in for UnityEngine.EventSystems: the UIBehaviour base of UI components and PointerEventData.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
    }

    public class PointerEventData
    {
        public Vector2 scrollDelta { get; set; }
    }
}
