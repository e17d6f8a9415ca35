// Stand-in for the Unity engine: editor drawing. There is no renderer, so it draws nothing.
namespace UnityEngine;

public static class Gizmos
{
    public static Color color { get; set; }

    public static void DrawWireSphere(Vector3 center, float radius)
    {
    }
}
