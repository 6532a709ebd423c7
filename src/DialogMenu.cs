/*
 * Single-instance message dialog with OK and close buttons. Each Show wires both buttons to hide
 * the dialog and then run an optional callback.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DialogMenu : Dialog<DialogMenu> {
    #region Redefine original component
    public TextMeshProUGUI txtTitle;
    public TextMeshProUGUI txtMessage;
    public Button btnOK;
    public Button btnClose;
    #endregion

    public bool cancelable = true;

    internal static DialogMenu Show(string title, string message, bool cancelable,
        UnityAction OnPositiveButtonClick,
        UnityAction OnNegativeButtonClick
    ) {
        Open();
        Instance.txtTitle.text = title;
        Instance.txtMessage.text = message;
        Instance.cancelable = cancelable;
        // Listeners are added on every Show, so Hide must remove them, or earlier callbacks would
        // fire again on later dialogs.
        Instance.btnOK.onClick.AddListener(delegate {
            Hide();
            if (OnPositiveButtonClick != null) OnPositiveButtonClick.Invoke();
        });
        Instance.btnClose.onClick.AddListener(delegate {
            Hide();
            if (OnNegativeButtonClick != null) OnNegativeButtonClick.Invoke();
        });
        return Instance;
    }

    public static void Hide() {
        Instance.btnOK.onClick.RemoveAllListeners();
        Instance.btnClose.onClick.RemoveAllListeners();
        Close();
    }

    public override void OnBackPressed() {
        // When not cancelable, back presses are ignored and only the buttons close the dialog.
        if (cancelable) {
            base.OnBackPressed();
        }
    }
}
