// Stand-in for the Unity engine: an inspector attribute; there is no inspector here.
namespace UnityEngine;

public sealed class SpaceAttribute : PropertyAttribute
{
    public readonly float height;

    public SpaceAttribute(float height)
    {
        this.height = height;
    }
}
