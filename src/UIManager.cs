using UnityEngine;

/// <summary>
/// The root of the game's UI; AIPlayer finds its popups under it.
/// </summary>
public class UIManager : MonoBehaviour
{
}
