using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD bar of the player's health: the fill shows the ratio, the text the whole health points.
/// </summary>
public class PlayerHealthBar : MonoBehaviour
{
    public Image healthBarImage;
    public TextMeshProUGUI healthText;

    public void ShowProgress(float ratio, int health)
    {
        healthBarImage.fillAmount = ratio;
        healthText.text = health.ToString();
    }
}
