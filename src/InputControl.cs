using UnityEngine;

/// <summary>
/// The player's hand input. AIPlayer switches it off.
/// </summary>
public class InputControl : MonoBehaviour
{
}
