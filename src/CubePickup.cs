using UnityEngine;

/// <summary>
/// A cube that an enemy dropped; AIPlayer finds it by type.
/// </summary>
public class CubePickup : MonoBehaviour
{
}
