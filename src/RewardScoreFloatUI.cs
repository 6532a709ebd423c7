/*
 * A floating score label that destroys itself after its Animation clip's length. For
 * animationDuration seconds it sets its Rigidbody's velocity in one random horizontal direction,
 * with speed falling linearly from floatSpeed to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardScoreFloatUI : MonoBehaviour
{
    [Header("Texts")]
    public Text TextScore;

    private float timer = 0;
    private Rigidbody rgBody;
    private Vector3 originVelocity;
    [Header("Float animation")]
    public float floatSpeed =3;

    public float animationDuration = 1f;
    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, gameObject.GetComponent<Animation>().clip.length);
        rgBody = gameObject.GetComponent<Rigidbody>();
        SetFloatAnimationSpeed();
    }


    private void SetFloatAnimationSpeed()
    {
        var originVelocity2 = Random.insideUnitCircle.normalized;
        // The 2D direction is mapped onto the XZ plane, so the label drifts horizontally only.
        originVelocity = new Vector3(originVelocity2.x, 0f, originVelocity2.y);
    }
    // Update is called once per frame
    void Update()
    {
        if (timer >= animationDuration)
        {
            return;
        }
        // With floatSpeed 3 and a duration of 1, the speed is 1.5 at half a second. After the
        // duration, Update stops setting velocity and the last value set stays.
        var tempFloatSpeed = Mathf.Lerp(floatSpeed, 0f, timer / animationDuration);
        var velocity = originVelocity * tempFloatSpeed;
        rgBody.velocity = velocity;
        timer += Time.deltaTime;
    }

    public void SetText(string text)
    {
        TextScore.text = text;
    }
}
