// Stand-in for the Unity engine: a colour for debug drawing, which draws nothing here.
namespace UnityEngine;

public struct Color
{
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        a = 1;
    }

    public static Color green => new Color(0, 1, 0);
}
