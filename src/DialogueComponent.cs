using UnityEngine;

[System.Serializable]
public class DialogueComponent
{
    public Sprite[] icons;
    public TextAsset textFile;
    public System.Action OnEndDialogue;
    public float delayShowMessage = 0.1f;

    /// <summary>
    /// Hands its icons and speed to the shared DialogueSystem; the end handler removes itself, so
    /// each call that starts a dialogue gets one end callback.
    /// </summary>
    public void ShowDialogue()
    {
        Debug.Log("icons: " + icons.Length);
        Debug.Log("Instance: " + (DialogueSystem.Instance == null));

        DialogueSystem.Instance.Icons = this.icons;
        DialogueSystem.Instance.DelayShowMessage = this.delayShowMessage;
        if (DialogueSystem.Instance.StartDialogue(textFile))
            DialogueSystem.Instance.Event_EndDialogue += On_EndDialogue;
    }

    private void On_EndDialogue()
    {
        DialogueSystem.Instance.Event_EndDialogue -= On_EndDialogue;

        if (OnEndDialogue != null)
            OnEndDialogue.Invoke();
    }
}
