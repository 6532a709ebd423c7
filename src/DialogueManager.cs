/*
 * Starts a dialogue by index. It sets the chosen DialogueComponent's end callback, then asks that
 * component to show its dialogue through the shared DialogueSystem.
 */
using System;
using UnityEngine;

public class DialogueManager : MonoBehaviour
{
    static DialogueManager instance;
    [Header("Dialogues Data")]
    public DialogueComponent [] dialogueComponents;

    public static DialogueManager Instance
    {
        get
        {
            // Found once with FindObjectOfType and cached; this is null while no DialogueManager
            // exists in the scene.
            if (instance == null)
            {
                instance = FindObjectOfType<DialogueManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// id must be a valid index into dialogueComponents, and the callback replaces any earlier one
    /// on that component.
    /// </summary>
    public void ShowDialogue (int id, Action callbackFinishDialogue)
    {
        dialogueComponents[id].OnEndDialogue = callbackFinishDialogue;
        dialogueComponents[id].ShowDialogue();
    }
}
