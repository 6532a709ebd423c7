using UnityEngine.UI;

/// <summary>
/// On/off switch of the settings and pause menus; it is a Toggle (isOn, onValueChanged) with its
/// own look.
/// </summary>
public class Switch : Toggle
{
}
