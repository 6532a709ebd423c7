// Stand-in for UnityEngine.EventSystems.UIBehaviour: the base of every UI component.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        // True while the component is enabled on an active object.
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
