using UnityEngine;

/// <summary>
/// The camera's mouse look. AIPlayer switches it off.
/// </summary>
public class SmoothMouseLook : MonoBehaviour
{
}
