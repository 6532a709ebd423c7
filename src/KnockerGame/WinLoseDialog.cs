/*
 * Fills the result dialog with a round's counts as plain integers, and keeps the OK listener
 * registered only while the dialog is enabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace KnockerGame
{
    /// <summary>
    /// Result dialog of a round: gold and zombies. Its OK button hides it, which raises
    /// Panel.OnBecameInvisible.
    /// </summary>
    public class WinLoseDialog : Panel
    {
        public TextMeshProUGUI coinText;
        public TextMeshProUGUI zombieCountText;
        public Button btnOk;

        protected override void OnEnable()
        {
            base.OnEnable();
            // Paired with the removal in OnDisable, so each activation leaves exactly one listener
            // on the button.
            btnOk.onClick.AddListener(HandleBtnOK);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            btnOk.onClick.RemoveListener(HandleBtnOK);
        }

        public void SetCoinText(int coins)
        {
            // No padding or separators, so 1500 shows as 1500.
            coinText.text = coins.ToString();
        }

        public void SetZombieCountText(int zombies)
        {
            zombieCountText.text = zombies.ToString();
        }

        void HandleBtnOK()
        {
            // Deactivating runs OnDisable, which removes this listener again.
            gameObject.SetActive(false);
        }
    }
}
