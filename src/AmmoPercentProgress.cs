/*
 * Draws ammo as a clip image whose fill snaps to whole segments, and can also print the remaining
 * clip count as text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AmmoPercentProgress : AmmoUIProgress
{
    public int ammoSegment = 10;
    private float percentSegment;

    public Image ammoClipImage;
    public TextMeshProUGUI txtAmmo;
    protected void Awake()
    {
        // With the default 10 segments each step is 0.1 of the image.
        percentSegment = 1f / ammoSegment;
    }

    public override void ShowProgress(float progress)
    {
        // Snaps progress to the nearest segment, for example 0.37 / 0.1 = 3.7, rounded to 4,
        // giving a fill of 0.4.
        int rounded = Mathf.RoundToInt(progress / percentSegment);
        ammoClipImage.fillAmount = percentSegment * rounded;
    }

    public override void ShowProgress(float progress, int clip)
    {
        ShowProgress(progress);
        if (txtAmmo == null)
        {
            return;
        }
        txtAmmo.text = clip.ToString();
    }
}
