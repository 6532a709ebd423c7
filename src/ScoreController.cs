/*
 * Keeps the player's score and adds points for each dead enemy, scaled by the current combo. After
 * each gain it animates the on-screen counter toward the score for intervalTime seconds.
 */
using UnityEngine;
using TMPro;

public class ScoreController : MonoBehaviour
{
    #region Singleton
    static ScoreController instance;
    public static ScoreController Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<ScoreController>();
            return instance;
        }
    }
    #endregion


    [Header("Score Counter")]
    public TextMeshProUGUI textScore;
    public AnimationCurve scoreCounterCurve;
    private int currentScore;
    public int CurrentScore { get { return currentScore; } set { currentScore = value; } }

    private int countScore;
    private float scoreTimer;
    public float intervalTime = 0.5f;

	[Header("Configs")]
	public float comboScoreFactor = 0.1f;

    void Awake()
    {
        EventManager.Instance.AddListener<Event_EnemyDead>(On_EnemyDead);

    }
    void Update()
    {
        scoreTimer += Time.deltaTime;
        IncreaseScore();
    }

    void IncreaseScore()
    {
        // Once the interval has passed, the counter stops moving until AddScore resets the timer.
        if (scoreTimer >= intervalTime)
            return;

        // countScore is both the start and the result of the lerp, so each frame closes part of
        // the remaining gap as the curve advances.
        countScore = Mathf.RoundToInt(Mathf.Lerp(countScore, CurrentScore, scoreCounterCurve.Evaluate(scoreTimer / intervalTime)));
        SetTextScore(countScore);
    }

    void SetTextScore(int amount)
    {
        // D9 pads the number to nine digits and the two inserts split it into groups of three,
        // e.g. 1234 becomes "000 001 234".
        textScore.text = amount.ToString("D9").Insert(3, " ").Insert(7, " ");
    }

    public void AddScore(int amount)
    {
        CurrentScore += amount;
        scoreTimer = 0;
    }

    void On_EnemyDead(Event_EnemyDead parameters)
    {
        int score = parameters.deadEnemy.score;
		// Example: an enemy worth 100 with combo 5 and factor 0.1 gives 100 + floor(50) = 150.
		score += Mathf.FloorToInt(score * ComboController.Instance.GetCurrentCombo() * comboScoreFactor);
        AddScore(score);
    }

}
