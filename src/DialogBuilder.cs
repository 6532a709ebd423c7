/*
 * Fluent builder that collects a title, message, cancel flag and two click callbacks, then passes
 * them all to DialogMenu.Show in one call.
 */
using UnityEngine;
using UnityEngine.Events;

public class DialogBuilder {
    string title, message;
    bool cancelable = true;
    UnityAction OnPositiveButtonClick, OnNegativeButtonClick;

    public DialogBuilder SetTitle(string title) {
        this.title = title;
        return this;
    }

    public DialogBuilder SetMessage(string message) {
        this.message = message;
        return this;
    }

    public DialogBuilder SetCancelable(bool cancelable) {
        this.cancelable = cancelable;
        return this;
    }

    public DialogBuilder SetOnPositiveButtonClick(UnityAction OnPositiveButtonClick) {
        this.OnPositiveButtonClick = OnPositiveButtonClick;
        return this;
    }

    public DialogBuilder SetOnNegativeButtonClick(UnityAction OnNegativeButtonClick) {
        this.OnNegativeButtonClick = OnNegativeButtonClick;
        return this;
    }

    /// <summary>
    /// Fields never set are passed as null, and cancelable stays true unless SetCancelable changed
    /// it. Returns the shared DialogMenu instance.
    /// </summary>
    public DialogMenu Show() {
        DialogMenu.Show(title, message, cancelable, OnPositiveButtonClick, OnNegativeButtonClick);
        return DialogMenu.Instance;
    }
}
