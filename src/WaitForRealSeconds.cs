using UnityEngine;

/// <summary>
/// Waits the given seconds of Time.realtimeSinceStartup, whatever the time scale.
/// </summary>
public class WaitForRealSeconds : CustomYieldInstruction
{
    private float endTime;

    public WaitForRealSeconds(float seconds)
    {
        endTime = Time.realtimeSinceStartup + seconds;
    }

    public override bool keepWaiting
    {
        get { return Time.realtimeSinceStartup < endTime; }
    }
}
