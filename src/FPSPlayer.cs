using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100f;
    /// <summary>
    /// The full value that a revive gives back.
    /// </summary>
    public float maximumHitPoints = 100f;
}
