/*
 * Switches a group of tabs that share one Unity tag: clicking a tab resets every tab with that tag
 * to its inactive look, then gives the clicked one its active background, white title and
 * indicator icon and brings its panel to the front. Start caches the Image and the child text, so
 * the other methods need Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipTab : MonoBehaviour {
    private Image tabBackground;

    private TextMeshProUGUI title;
    [SerializeField] private RectTransform tabPanel;
    [SerializeField] private Sprite backgroundActive;
    [SerializeField] private Sprite backgroundDeActive;
    [SerializeField] private Image indicator = null;
    [SerializeField] private Sprite iconActive = null;
    [SerializeField] private Sprite iconDeActive;

    private void Start()
    {
        tabBackground = GetComponent<Image>();
        title = GetComponentInChildren<TextMeshProUGUI>();
    }

    public void ActiveTab()
    {
        tabBackground.sprite = backgroundActive;
        title.color = Color.white;
        if (tabPanel != null)
        {
            // Moving the panel to the end of its parent's children draws it over its sibling
            // panels.
            tabPanel.SetAsLastSibling();
        }
        if (indicator != null && iconActive != null)
        {
            indicator.sprite = iconActive;
        }
    }

    public void DeActiveTab()
    {
        tabBackground.sprite = backgroundDeActive;
        Color color = Color.black;
        ColorUtility.TryParseHtmlString("#4D8BB3FF", out color);
        title.color = color;
        if (indicator != null && iconDeActive != null)
        {
            indicator.sprite = iconDeActive;
        }
    }
    public void OnTabClick() {
        // Every object with this tag must carry an EquipTab, or GetComponent returns null here.
        GameObject[] tabs = GameObject.FindGameObjectsWithTag(gameObject.tag);
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].GetComponent<EquipTab>().DeActiveTab();
        }
        ActiveTab();
    }
}
