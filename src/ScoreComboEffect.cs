/*
 * Shows the combo count as a fading, animated "x" label on a canvas group.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ScoreComboEffect : MonoBehaviour
{
    public CanvasGroup comboGroup;
    public TextMeshProUGUI textCombo;
    private bool IsActive;
    private Animator animator;

    private void Awake()
    {
        this.animator = base.gameObject.GetComponent<Animator>();
        this.SetTextCombo(string.Empty);
        // Zero duration hides the group instantly at startup.
        this.DisableEffect(0f);
    }

    public void DoComboEffect(int amount)
    {
        // Fades in only on the first call of a run, so repeated kills do not restart the fade.
        if (!IsActive)
        {
            comboGroup.DOFade(1, 0.5f);
        }

        SetTextCombo("x" + amount.ToString("N0"));

        // Restarts ScorePopup from its start on every call.
        animator.Play("ScorePopup", -1, 0f);
        IsActive = true;
    }

    public void DisableEffect(float duration = 0.5f)
    {
        comboGroup.DOFade(0, duration);
        IsActive = false;
    }

    private void SetTextCombo(string combo)
    {
        textCombo.text = combo;
    }
}
