using UnityEngine;

/// <summary>
/// Applied every frame, so any other code changing Time.timeScale is overridden while this runs.
/// </summary>
public class TimeScaler : MonoBehaviour
{
    public float timeScale = 1f;
    // Update is called once per frame
    void Update()
    {
        Time.timeScale = timeScale;
    }
}
