/// <summary>
/// One dialogue line as read from JSON: the speaker name, the text, an icon index and the panel
/// side.
/// </summary>
[System.Serializable]
public class DialogueData
{
    public string name;
    public string message;
    public int avatarId;
    public AvatarPosition avatarPosition;
}
