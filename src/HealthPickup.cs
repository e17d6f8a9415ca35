using UnityEngine;

/// <summary>
/// A health pickup; AIPlayer finds it by type.
/// </summary>
public class HealthPickup : MonoBehaviour
{
}
