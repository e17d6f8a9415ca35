using UnityEngine;

/// <summary>
/// An enemy; AIPlayer finds it by type.
/// </summary>
public class Enemy : MonoBehaviour
{
}
