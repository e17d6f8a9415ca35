using UnityEngine;

/// <summary>
/// The player's own movement. AIPlayer switches it off.
/// </summary>
public class Movement : MonoBehaviour
{
}
