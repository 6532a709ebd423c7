/*
 * Shows progress as a row of bullet images, hiding one bullet for each step reached and showing
 * the whole row again once progress reaches the full count.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeltBulletPanel : BaseBeltPanel
{
    public Image[] bullets;

    private void Start()
    {
        // The panel starts hidden with every bullet visible, waiting for Active.
        gameObject.SetActive(false);
        ToogleBullets(true);
    }

    void ToogleBullets(bool visible)
    {
        for (int i = 0; i < bullets.Length; i++)
        {
            bullets[i].gameObject.SetActive(visible);
        }
    }

    public override void Active()
    {
        gameObject.SetActive(true);
        ToogleBullets(true);
    }

    public override void DeActive()
    {
        gameObject.SetActive(false);
    }

    public override void ShowProgress(float progress)
    {
        // With ten bullets, progress 0.35 gives index 3, which hides bullet 3. Progress 1.0 gives
        // index 10, which equals Length, so every bullet shows again.
        int index = Mathf.FloorToInt(progress * 10);
        if (index < bullets.Length && index >= 0)
        {
            bullets[index].gameObject.SetActive(false);
        }
        else if (index == bullets.Length)
        {
            ToogleBullets(true);
        }
    }
}
