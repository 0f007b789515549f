// Stand-in for UnityEngine.UI.Selectable and Button: a tap from the driver invokes onClick.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public virtual bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable, Standin.ITappable, Standin.IDumpable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>False when not interactable or not active and enabled; else invokes onClick.</summary>
        public bool Tap()
        {
            if (!IsInteractable() || !enabled || !gameObject.activeInHierarchy)
            {
                return false;
            }
            onClick.Invoke();
            return true;
        }

        public string DumpInfo { get { return IsInteractable() ? "[button]" : "[button off]"; } }
    }
}
