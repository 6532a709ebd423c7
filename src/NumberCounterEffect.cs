/*
 * Animates a displayed number toward a target. AddValue raises the target and restarts the timer.
 * Each frame, Update advances the timer and moves the shown count toward the target along
 * counterCurve until the timer reaches intervalTime.
 */
using UnityEngine;
using TMPro;

public class NumberCounterEffect : MonoBehaviour
{
    [Header("Number Counter")]
    public TextMeshProUGUI textCounter;
    public AnimationCurve counterCurve;

    private int currentValue;
    private int countNumber;

    private float counterTimer;

    public float intervalTime = 0.5f;

    // Update is called once per frame
    void Update()
    {
        // The step is fixed per frame, not per second: with intervalTime at 0.5 the count animates
        // over 50 frames whatever the frame rate.
        counterTimer += 0.01f;
        IncreaseScore();
    }

    void IncreaseScore()
    {
        if (counterTimer >= intervalTime)
            return;

        // Lerps from the count shown last frame rather than from the start, so each frame covers a
        // further fraction of the gap that remains.
        countNumber = Mathf.RoundToInt(Mathf.Lerp(countNumber, currentValue, counterCurve.Evaluate(counterTimer / intervalTime)));

        textCounter.text = countNumber.ToString("N0");
    }

    public void AddValue(int amount)
    {
        // The animation starts from the previous target, so a count still in motion jumps to it
        // first.
        countNumber = currentValue;

        currentValue += amount;

        counterTimer = 0f;
    }

    public void AddValue(int amount, float intervalTime)
    {
        this.intervalTime = intervalTime;

        AddValue(amount);
    }

}
