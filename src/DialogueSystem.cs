/*
 * A shared dialogue player. StartDialogue parses a JSON text asset into DialogueData lines, shows
 * the panel and types the first line one character at a time. While a dialogue runs, Update turns
 * each mouse press into a tap. A tap during typing sets IsSkip so the rest appears in one frame,
 * and a tap after a line shows the next one or ends the dialogue. IsMessageRunning, IsSkip and
 * currentIndexDialogue are the state that the coroutine and the taps share. Callers set Icons and
 * DelayShowMessage before StartDialogue, and EndDialogue hides the panel and raises
 * Event_EndDialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using TMPro;
using UnityEngine.UI;
using System;
using DarkTonic.MasterAudio;

public class DialogueSystem : MonoBehaviour
{
	static DialogueSystem instance;

	[Header("Components")]
	public GameObject dialoguePanelParent;

	[Header("Panel Left")]
	public GameObject panelLeft;
	public Image iconCharacterLeft;
	public TextMeshProUGUI textNameLeft;
	/// <summary>
	/// SetTextMessage chooses this field for LEFT lines.
	/// </summary>
	public TextMeshProUGUI textMessageRight;

	[Header("Panel Right")]
	public GameObject panelRight;
	public Image iconCharacterRight;
	public TextMeshProUGUI textNameRight;
	/// <summary>
	/// SetTextMessage chooses this field for RIGHT lines.
	/// </summary>
	public TextMeshProUGUI textMessageLeft;

	private DialogueData[] dialogueDatas;

	/// <summary>
	/// True while IE_ShowMessage is typing a line; taps then skip the typing instead of advancing.
	/// </summary>
	private bool IsMessageRunning = false;
	private bool IsDialogueStarted = false;

	private float delayShowText = 0;

	/// <summary>
	/// Index of the next line to show. IE_ShowMessage increments it only when a line finishes, so
	/// after the last line it equals dialogueDatas.Length.
	/// </summary>
	private int currentIndexDialogue = 0;
	private DialogueData currentDialogue;

	private Sprite[] icons;

	private float delayShowMessage;
	/// <summary>
	/// Set by a tap during typing; the typing loop then stops waiting and appends the remaining
	/// characters in the same frame.
	/// </summary>
	private bool IsSkip;

	public static DialogueSystem Instance
	{
		get
		{
			if (instance == null)
			{
				// Found once with FindObjectOfType and cached; this is null while no
				// DialogueSystem exists in the scene.
				instance = FindObjectOfType<DialogueSystem>();
			}
			return instance;
		}
	}

	public Action Event_EndDialogue;
	private TextMeshProUGUI textName;
	private TextMeshProUGUI textMessage;

	public Sprite[] Icons
	{
		get
		{
			return icons;
		}

		set
		{
			icons = value;
		}
	}
	public float DelayShowMessage
	{
		get
		{
			return delayShowMessage;
		}

		set
		{
			delayShowMessage = value;
		}
	}
 
	void Start ()
	{
	}

	void Update ()
	{
        // Presses are ignored unless a dialogue has been started, so the panel reacts only between
        // StartShowMessage and EndDialogue.
        if (IsDialogueStarted && Input.GetMouseButtonDown(0))
        {
            OnPlayerTapScreen();
        }
	}

	/// <summary>
	/// True when the dialogue started. A second start is ignored while a dialogue is running, and
	/// a file that fails to load starts nothing; callers subscribe to the end event only on true.
	/// </summary>
	public bool StartDialogue(TextAsset textFile)
	{
		if (IsDialogueStarted)
			return false;

		// Raw json from file
		JsonData jsonData = MyLitJsonHelper.Intance.GetJsonDataFromTextAsset(textFile);

		if (jsonData == null)
		{
			Debug.LogError("Load Dialogue fail!");
			return false;
		}

		// Json text; the mapper decodes its escapes (unicode, quotes, backslashes) itself
		string strJson = jsonData.ToJson();

		// Convert json to data
		dialogueDatas = JsonMapper.ToObject<DialogueData[]>(strJson);

		StartShowMessage();
		return true;
	}

	private void StartShowMessage()
	{
		SetActiveParentPanel(true);

        IsDialogueStarted = true;

		currentIndexDialogue = 0;

        // The first line starts without a tap; every later line is started from OnPlayerTapScreen.
        StartCoroutine(IE_ShowMessage());
        
    }

	private IEnumerator IE_ShowMessage()
	{
        InitNewMessage();

		// For example, with delayShowMessage at 0.1 a 20-character line takes about 2 seconds.
		// WaitForSecondsRealtime keeps the typing going even when Time.timeScale is 0.
		for (int i = 0; i < currentDialogue.message.Length; i++)
		{
			textMessage.text += currentDialogue.message[i];

			if (IsSkip == false)
                yield return new WaitForSecondsRealtime(delayShowMessage);
		}

		// The index advances only after the whole line is shown, so a skipping tap never skips a
		// line.
		currentIndexDialogue++;

		IsMessageRunning = false;
	}

	private void InitNewMessage()
	{
		IsSkip = false;
		IsMessageRunning = true;

		currentDialogue = dialogueDatas[currentIndexDialogue];

		// The line's side picks which panel is visible and which name, message and icon fields it
		// writes to. SetTextMessage must run before textMessage is cleared and appended to.
		SetActivePanelMessage(currentDialogue.avatarPosition);
		SetTextMessage(currentDialogue.avatarPosition);
		SetTextName(currentDialogue.name, currentDialogue.avatarPosition);
		SetAvatar(currentDialogue.avatarId, currentDialogue.avatarPosition);

		delayShowText = DelayShowMessage;

		// Cleared after SetTextMessage has chosen the field, so the new line starts empty in the
		// correct panel.
		textMessage.text = string.Empty;
	}

	private void OnPlayerTapScreen()
	{
		// Any tap in a running line shows the rest at once; a tap after the line is done shows
		// the next line or ends the dialogue.
		if (IsMessageRunning)
		{
			IsSkip = true;
			return;
		}

		// After the last line finishes, the index equals the line count, so this tap ends the
		// dialogue.
		if (currentIndexDialogue >= dialogueDatas.Length)
		{
			EndDialogue();
			return;
		}

		StartCoroutine(IE_ShowMessage());
	}

	private void EndDialogue()
	{
		// IsDialogueStarted is cleared before the event is raised, so a handler can start a new
		// dialogue at once without being refused.
		SetActiveParentPanel(false);

        IsDialogueStarted = false;

        if (Event_EndDialogue != null)
            Event_EndDialogue();
	}

	/// <summary>
	/// Hides both panels, then shows only the one for this side; any other position value leaves
	/// both hidden.
	/// </summary>
	private void SetActivePanelMessage(AvatarPosition position)
	{
		panelLeft.SetActive(false);
		panelRight.SetActive(false);

		switch (position)
		{
			case AvatarPosition.LEFT:
				panelLeft.SetActive(true);
				break;
			case AvatarPosition.RIGHT:
				panelRight.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// For a position that is neither LEFT nor RIGHT, textMessage keeps the field chosen for the
	/// previous line.
	/// </summary>
	private void SetTextMessage (AvatarPosition position)
	{
		switch (position)
		{
			case AvatarPosition.LEFT:
				textMessage = textMessageRight;
				break;
			case AvatarPosition.RIGHT:
				textMessage = textMessageLeft;
				break;
		}
	}

	private void SetTextName(string name, AvatarPosition position)
	{
		switch (position)
		{
			case AvatarPosition.LEFT:
				textName = textNameLeft;
				break;
			case AvatarPosition.RIGHT:
				textName = textNameRight;
				break;
		}

		// The name is written to whichever field this side selected.
		textName.text = name;
	}

	private void SetAvatar(int id, AvatarPosition position)
	{
		switch (position)
		{
			case AvatarPosition.LEFT:
				// avatarId is an index into the Icons array that the caller set before starting.
				iconCharacterLeft.overrideSprite = Icons[id];
				break;
			case AvatarPosition.RIGHT:
				iconCharacterRight.overrideSprite = Icons[id];
				break;
		}
	}

	private void SetActiveParentPanel(bool enable)
	{
		dialoguePanelParent.SetActive(enable);
	}
}
