// Stand-in for the Unity engine: position, facing and hierarchy. Children keep their offset and
// facing relative to the parent as it moves and turns.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Transform : Component
{
    private readonly List<Transform> children = new List<Transform>();
    private Transform parentTransform;
    private Vector3 worldPosition;
    private Vector3 axisX = new Vector3(1, 0, 0);
    private Vector3 axisY = new Vector3(0, 1, 0);
    private Vector3 axisZ = new Vector3(0, 0, 1);

    public Vector3 position { get => worldPosition; set => Place(value, axisX, axisY, axisZ); }

    public Vector3 right => axisX;

    /// <summary>
    /// Setting it turns the transform to face that way, with its up as near the world's up as it can
    /// be. A zero vector leaves the facing as it is.
    /// </summary>
    public Vector3 forward
    {
        get => axisZ;
        set
        {
            Vector3 z = value.normalized;
            Vector3 x = Vector3.Cross(new Vector3(0, 1, 0), z).normalized;
            if (z.sqrMagnitude > 0)
            {
                x = x.sqrMagnitude > 0 ? x : axisX;
                Place(worldPosition, x, Vector3.Cross(z, x), z);
            }
        }
    }

    /// <summary>
    /// Setting it keeps the world position and facing.
    /// </summary>
    public Transform parent
    {
        get => parentTransform;
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public Transform GetChild(int index) => children[index];

    public void LookAt(Transform target) => forward = target.position - worldPosition;

    private void Place(Vector3 newPosition, Vector3 newX, Vector3 newY, Vector3 newZ)
    {
        var locals = children.Select(child => (child, Local(child.worldPosition - worldPosition), Local(child.axisX), Local(child.axisY), Local(child.axisZ))).ToList();
        worldPosition = newPosition;
        axisX = newX;
        axisY = newY;
        axisZ = newZ;
        foreach (var (child, offset, x, y, z) in locals)
        {
            child.Place(worldPosition + World(offset), World(x), World(y), World(z));
        }
    }

    private Vector3 Local(Vector3 v) => new Vector3(Vector3.Dot(v, axisX), Vector3.Dot(v, axisY), Vector3.Dot(v, axisZ));

    private Vector3 World(Vector3 v) => axisX * v.x + axisY * v.y + axisZ * v.z;
}
