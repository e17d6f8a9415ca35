// Stand-in for the Unity engine: what a ray hit.
namespace UnityEngine;

public struct RaycastHit
{
    public Transform transform { get; internal set; }

    public float distance { get; internal set; }
}
