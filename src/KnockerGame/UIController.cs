using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace KnockerGame
{
    /// <summary>
    /// The mini game's screen: intro panel, result dialog, playing clock and pause button.
    /// </summary>
    public class UIController : InstanceManager<UIController>
    {
        public IntroPanel introPanel;
        public WinLoseDialog winLoseDialog;
        public PausePanel pausePanel;
        public Button btnPause;
        public TextMeshProUGUI clockText;

        public IntroPanel IntroPanel
        {
            get { return introPanel; }
        }

        public WinLoseDialog WinLoseDialog
        {
            get { return winLoseDialog; }
        }

        void OnEnable()
        {
            btnPause.onClick.AddListener(OnClickedBtnPause);
        }

        void OnDisable()
        {
            btnPause.onClick.RemoveListener(OnClickedBtnPause);
        }

        public void ShowIntroPanel()
        {
            introPanel.gameObject.SetActive(true);
        }

        public void ShowWinLoseDialog()
        {
            winLoseDialog.gameObject.SetActive(true);
        }

        /// <summary>
        /// Shows the playing time as minutes and seconds, e.g. 75.4 as 01:15.
        /// </summary>
        public void SetClockSeconds(float seconds)
        {
            int total = Mathf.FloorToInt(Mathf.Max(0f, seconds));
            clockText.text = string.Format("{0:D2}:{1:D2}", total / 60, total % 60);
        }

        void OnClickedBtnPause()
        {
            pausePanel.gameObject.SetActive(true);
            // PausePanel's resume button sets the time scale back.
            GameManager.Instance.Pause(true);
        }
    }
}
