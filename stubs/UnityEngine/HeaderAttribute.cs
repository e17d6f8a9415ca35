// Stand-in for the Unity engine: an inspector attribute; there is no inspector here.
namespace UnityEngine;

public sealed class HeaderAttribute : PropertyAttribute
{
    public readonly string header;

    public HeaderAttribute(string header)
    {
        this.header = header;
    }
}
