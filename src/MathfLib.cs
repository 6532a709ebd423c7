using UnityEngine;

public static class MathfLib
{
    /// <summary>
    /// Reads deg as an angle from zero in -180..180 and clamps it to -limit..limit. With limit 90,
    /// 350 gives -10 and 200 (i.e. -160) gives -90.
    /// </summary>
    public static float ClampAngleFromZero(float deg, float limit)
    {
        float angle = Mathf.DeltaAngle(0f, deg);
        return Mathf.Clamp(angle, -limit, limit);
    }
}
