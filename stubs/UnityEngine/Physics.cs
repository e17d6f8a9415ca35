// Stand-in for the Unity engine: rays against the boxes of active objects.
namespace UnityEngine;

public static class Physics
{
    /// <summary>
    /// The nearest box that the ray enters within maxDistance. Boxes on layer 2 (Ignore Raycast) and a
    /// box that holds the origin are passed over, and a zero direction hits nothing.
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = new RaycastHit { distance = maxDistance };
        Vector3 way = direction.normalized;
        foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
        {
            float distance = box.gameObject.layer == 2 ? float.PositiveInfinity : box.Entry(origin, way);
            if (distance < hitInfo.distance)
            {
                hitInfo = new RaycastHit { transform = box.transform, distance = distance };
            }
        }
        return hitInfo.transform;
    }
}
