/*
 * A dialog box with a message text and a button. Each enable adds the click listener and each
 * disable clears the button's listeners, so a click while visible calls OnDialogCompleted with
 * this dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class DialogScript : MonoBehaviour
{

    public Button button;
    public Action <DialogScript> OnDialogCompleted;
    public TextMeshProUGUI txtDialog;

    public void SetMessage(string msg)
    {
        if (txtDialog != null)
            txtDialog.text = msg;
    }

    void OnEnable()
    {
        button.onClick.AddListener(OnDialogClicked);
    }

    void OnDialogClicked()
    {
        if (OnDialogCompleted != null)
            OnDialogCompleted(this);
    }

    void OnDisable()
    {
        // Clearing here pairs with the add in OnEnable, so repeated enable and disable cycles
        // leave a single click handler.
        button.onClick.RemoveAllListeners();
    }

}
