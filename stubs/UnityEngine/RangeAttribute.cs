// Stand-in for the Unity engine: an inspector attribute; there is no inspector here.
namespace UnityEngine;

public sealed class RangeAttribute : PropertyAttribute
{
    public readonly float min;
    public readonly float max;

    public RangeAttribute(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}
