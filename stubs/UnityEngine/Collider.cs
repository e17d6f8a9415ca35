// Stand-in for the Unity engine: the base of colliders.
using System.Collections.Generic;

namespace UnityEngine;

public class Collider : Component
{
    /// <summary>
    /// For a trigger: the solid colliders it overlapped at the last frame.
    /// </summary>
    internal List<Collider> touching = new List<Collider>();

    public bool isTrigger { get; set; }
}
