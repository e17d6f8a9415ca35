using UnityEngine;

/// <summary>
/// Snaps the aim to targets. AIPlayer switches it off.
/// </summary>
public class AimingSnap : MonoBehaviour
{
}
