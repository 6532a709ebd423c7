/*
 * Shows the progress value as truncated whole-number text with digit grouping.
 */
using UnityEngine;
using TMPro;

public class AmmoTextProgress : AmmoUIProgress
{
    public TextMeshProUGUI ammoText;

    public override void ShowProgress(float progress)
    {
        ammoText.text = ((int)progress).ToString("N0");
    }
}
