using UnityEngine;

/// <summary>
/// Shakes the camera it sits on around the position it had when the shake began, then puts it
/// back. Callers add it to the main camera when it is missing.
/// </summary>
public class CameraShake : MonoBehaviour
{
    private Vector3 originPosition;
    private float amplitude;
    private float decay;
    private Vector3 axisMask;
    private bool isShaking;

    /// <summary>
    /// Offsets the camera by up to amplitude along the axes set in axisMask; the amplitude drops by
    /// decay every frame. A new shake during a running one keeps the larger amplitude and the same
    /// rest position.
    /// </summary>
    public void ShakeCamera(float decay, float amplitude, Vector3 axisMask)
    {
        if (!isShaking)
        {
            originPosition = transform.localPosition;
            isShaking = true;
            this.amplitude = 0;
        }

        this.amplitude = Mathf.Max(this.amplitude, amplitude);
        this.decay = decay;
        this.axisMask = axisMask;
    }

    private void LateUpdate()
    {
        if (!isShaking)
        {
            return;
        }

        if (amplitude <= 0)
        {
            transform.localPosition = originPosition;
            isShaking = false;
            return;
        }

        Vector3 offset = new Vector3(Random.Range(-1f, 1f) * axisMask.x,
                                     Random.Range(-1f, 1f) * axisMask.y,
                                     Random.Range(-1f, 1f) * axisMask.z) * amplitude;
        transform.localPosition = originPosition + offset;
        amplitude -= decay;
    }
}
