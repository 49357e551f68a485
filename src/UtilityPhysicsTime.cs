using System.Collections;
using UnityEngine;

/// <summary>
/// Adapts the physics step to the frame rate, so that physics runs about once per rendered frame.
/// </summary>
public static class UtilityPhysicsTime
{
    private const float MIN_FIXED_DELTA_TIME = 1f / 120f;
    private const float MAX_FIXED_DELTA_TIME = 1f / 30f;
    private const float SMOOTHING = 0.1f;

    /// <summary>
    /// Coroutine that runs forever: each frame it sets Time.fixedDeltaTime to the smoothed frame time,
    /// clamped to 1/120..1/30 s.
    /// </summary>
    public static IEnumerator UpdateFixedTime()
    {
        float frameTime = Time.fixedDeltaTime;
        while (true)
        {
            yield return null;
            frameTime = Mathf.Lerp(frameTime, Time.unscaledDeltaTime, SMOOTHING);
            Time.fixedDeltaTime = Mathf.Clamp(frameTime, MIN_FIXED_DELTA_TIME, MAX_FIXED_DELTA_TIME);
        }
    }
}
