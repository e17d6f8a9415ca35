// Stand-in for the Unity engine: what a Rigidbody may not move or turn.
namespace UnityEngine;

public enum RigidbodyConstraints
{
    None,
    FreezeRotationX,
    FreezeAll
}
