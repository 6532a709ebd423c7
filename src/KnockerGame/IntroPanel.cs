/*
 * Intro panel whose OK button just deactivates it. That fires Panel's OnBecameInvisible, the hook
 * GameManager uses to leave the intro state. The listener is added on enable and removed on
 * disable, so repeated activations do not stack handlers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace KnockerGame
{
    public class IntroPanel : Panel
    {
        public Button btnOk;

        protected override void OnEnable()
        {
            base.OnEnable();
            btnOk.onClick.AddListener(HandleBtnOK);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            btnOk.onClick.RemoveListener(HandleBtnOK);
        }

        void HandleBtnOK()
        {
            gameObject.SetActive(false);
        }
    }
}
