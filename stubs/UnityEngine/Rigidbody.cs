// Stand-in for the Unity engine: a physics body. There is no physics simulation: it holds its settings.
namespace UnityEngine;

public class Rigidbody : Component
{
    public RigidbodyConstraints constraints { get; set; }

    public bool isKinematic { get; set; }

    public bool useGravity { get; set; } = true;
}
