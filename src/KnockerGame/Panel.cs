using System;
using UnityEngine;

namespace KnockerGame
{
    /// <summary>
    /// Base panel that raises callbacks when it becomes visible or invisible
    /// </summary>
    public class Panel : MonoBehaviour
    {
        public Action OnBecameVisible;

        public Action OnBecameInvisible;

        protected virtual void OnEnable()
        {
            if (OnBecameVisible != null)
            {
                // Invoked from OnEnable and OnDisable, so any activation or deactivation raises
                // these callbacks.
                OnBecameVisible();
            }
        }

        protected virtual void OnDisable()
        {
            if (OnBecameInvisible != null)
            {
                OnBecameInvisible();
            }
        }
    }
}
