using UnityEngine;

/// <summary>
/// A weapon pickup; AIPlayer finds it by type.
/// </summary>
public class WeaponPickupC17 : MonoBehaviour
{
}
