/*
 * A boss health bar that starts invisible and fades in on EnableHealthBar. It listens for
 * OnBossHealthChange events from Awake until OnDestroy and sets the image fill to current over
 * maximum health.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIBossHealthBar : MonoBehaviour
{
    public Image healthBarImage;

    private CanvasGroup canvasGroup;

	private void Awake()
	{
        // Needs a CanvasGroup on the same object; alpha 0 keeps the bar hidden until
        // EnableHealthBar.
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;

        // Registered in Awake and removed in OnDestroy; EventManager ignores a repeated add of the
        // same handler.
        EventManager.Instance.AddListener<OnBossHealthChange>(OnBossHealthChange);
	}

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnBossHealthChange>(OnBossHealthChange);
    }

    private void OnBossHealthChange(OnBossHealthChange parameters)
    {
        float maxHealth = parameters.maxHealth;
        float currentHealth = parameters.currentHeath;

        FillHealthBar(maxHealth, currentHealth);
    }

    #region HEALTH BAR

    private void FillHealthBar(float maxHealth, float currentHealth)
    {
        // For example, 250 of 1000 gives 0.25; values below zero or above the maximum are clamped
        // to 0 and 1.
        float healthPercentage = currentHealth / maxHealth;

        healthPercentage = Mathf.Clamp(healthPercentage, 0, 1);

        healthBarImage.fillAmount = healthPercentage;
    }

    public void EnableHealthBar()
    {
        // Reset to 0 first, so the one-second fade always runs from invisible, even on a repeated
        // call.
        canvasGroup.alpha = 0;

        canvasGroup.DOFade(1, 1);
    }

    #endregion
}
