// Stand-in for the Unity engine: a box centred on its transform, always axis-aligned.
using System;

namespace UnityEngine;

public class BoxCollider : Collider
{
    public Vector3 size { get; set; } = new Vector3(1, 1, 1);

    internal bool Overlaps(BoxCollider other)
    {
        Vector3 gap = other.transform.position - transform.position;
        Vector3 reach = (size + other.size) / 2;
        return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z;
    }

    /// <summary>
    /// How far along the ray (way is of length 1) it enters the box; infinity when the ray misses the
    /// box or starts inside it.
    /// </summary>
    internal float Entry(Vector3 origin, Vector3 way)
    {
        float enter = float.NegativeInfinity;
        float leave = float.PositiveInfinity;
        for (int axis = 0; axis < 3; axis++)
        {
            float low = transform.position[axis] - size[axis] / 2 - origin[axis];
            float high = low + size[axis];
            if (way[axis] != 0)
            {
                enter = Math.Max(enter, Math.Min(low / way[axis], high / way[axis]));
                leave = Math.Min(leave, Math.Max(low / way[axis], high / way[axis]));
            }
            else if (low > 0 || high < 0)
            {
                return float.PositiveInfinity;
            }
        }
        return enter > 0 && enter <= leave ? enter : float.PositiveInfinity;
    }
}
