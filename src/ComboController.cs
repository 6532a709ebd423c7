/*
 * Counts enemy kills into a timed combo. Each Event_EnemyDead restarts a countdown of
 * comboInterval seconds and raises the current count, while Update drains the countdown and clears
 * the combo when it runs out. Once the count reaches startComboKills, each further kill also shows
 * the count on scoreComboEffect and raises OnComboChange.
 */
using UnityEngine;

public class ComboController : MonoBehaviour
{
    private static ComboController instance;
    public static ComboController Instance
    {
        get
        {
            if (instance == null)
            {
                // Looked up lazily on first access, so it returns null if no ComboController
                // exists in the scene.
                instance = FindObjectOfType<ComboController>();
            }
            return instance;
        }
    }

    [Header("References")]
    public ScoreComboEffect scoreComboEffect;

    private int currentComboNumber;
    /// <summary>
    /// Counts every kill made at or past the threshold, not distinct combos.
    /// </summary>
    private int totalComboNumber;
    private float comboTimer;

    [Header("Configs")]
    public int startComboKills = 5;
    public float comboInterval = 5.0f;

    private void Awake()
    {
        EventManager.Instance.AddListener<Event_EnemyDead>(On_EnemyDead);
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<Event_EnemyDead>(On_EnemyDead);
    }

    void Update()
    {
        CalculateCombo();
    }

    private void CalculateCombo()
    {
        // A timer at zero means no combo is running, so the countdown and the reset below happen
        // once per expiry.
        if (comboTimer <= 0.0f)
        {
            return;
        }

        comboTimer -= Time.deltaTime;
        if(comboTimer <= 0.0f)
        {
            currentComboNumber = 0;
            DisableEffectCombo();
        }
    }

    private void AddCombo()
    {
        comboTimer = comboInterval;

        currentComboNumber += 1;
        // With startComboKills 5, kills one to four only raise the count; the fifth shows "x5" and
        // makes totalComboNumber 1.
        if (currentComboNumber < startComboKills)
        {
            return;
        }

        totalComboNumber += 1;
        DoEffectCombo();
        TriggerOnComboChange();
    }

    private void TriggerOnComboChange()
    {
        OnComboChange parameters = new OnComboChange
        {
            currentCombo = currentComboNumber
        };
        EventManager.Instance.TriggerEvent(parameters);
    }

    private void DoEffectCombo()
    {
        scoreComboEffect.DoComboEffect(currentComboNumber);
    }

    private void DisableEffectCombo()
    {
        scoreComboEffect.DisableEffect();
    }

    public int GetCurrentCombo()
    {
        return currentComboNumber;
    }

    public int GetTotalCombo()
    {
        return totalComboNumber;
    }

    #region Subscribe Event Methods
    private void On_EnemyDead(Event_EnemyDead parameters)
    {
        AddCombo();
    }
    #endregion
}
