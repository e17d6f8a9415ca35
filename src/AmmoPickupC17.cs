using UnityEngine;

/// <summary>
/// An ammo pickup; AIPlayer finds it by type.
/// </summary>
public class AmmoPickupC17 : MonoBehaviour
{
}
