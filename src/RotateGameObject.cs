using UnityEngine;

/// <summary>
/// Spins its transform around z when told to, e.g. the loading spinners of TestLoading.
/// </summary>
public class RotateGameObject : MonoBehaviour
{
    // Degrees per second; negative values turn clockwise.
    public float speed = -360f;

    public void RotateManually(float deltaTime)
    {
        transform.Rotate(0f, 0f, speed * deltaTime);
    }
}
