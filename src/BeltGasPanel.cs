/*
 * Shows the gas level as an image fill. The panel starts hidden with a full gauge, and
 * ShowProgress sets the fill straight from progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeltGasPanel : BaseBeltPanel
{
    public Image gasImage;
    private void Start()
    {
        gameObject.SetActive(false);
        gasImage.fillAmount = 1;
    }

    public override void Active()
    {
        gameObject.SetActive(true);
    }

    public override void DeActive()
    {
        gameObject.SetActive(false);
    }

    public override void ShowProgress(float progress)
    {
        gasImage.fillAmount = progress;
    }
}
