using System;
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public Sprite[] icons;
    public TextAsset textFile;
    public System.Action OnEndDialogue;
    public float delayShowMessage = 0.1f;

    private void OnTriggerEnter(Collider other)
    {
        // Only a collider tagged TopBound starts the dialogue, and only a dialogue that started
        // subscribes to the end event.
        if (!other.CompareTag("TopBound")) return;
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
