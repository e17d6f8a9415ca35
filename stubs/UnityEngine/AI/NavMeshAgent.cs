// Stand-in for the Unity engine: a navigation agent. There is no navmesh: the agent walks straight.
using System;

namespace UnityEngine.AI;

public class NavMeshAgent : Behaviour
{
    private Vector3 destination;
    private bool hasDestination;

    public float speed { get; set; } = 3.5f;

    public float angularSpeed { get; set; } = 120;

    public float acceleration { get; set; } = 8;

    public float stoppingDistance { get; set; }

    /// <summary>
    /// The straight-line distance to the destination; 0 before any is set.
    /// </summary>
    public float remainingDistance => hasDestination ? (destination - transform.position).magnitude : 0;

    public bool SetDestination(Vector3 target)
    {
        destination = target;
        hasDestination = true;
        return true;
    }

    /// <summary>
    /// Walks the transform straight toward the destination at speed, facing the way it walks, and
    /// stops within stoppingDistance.
    /// </summary>
    internal void Walk(float deltaTime)
    {
        float left = remainingDistance - stoppingDistance;
        if (left > 0)
        {
            Vector3 way = (destination - transform.position).normalized;
            transform.position = transform.position + way * Math.Min(speed * deltaTime, left);
            transform.forward = new Vector3(way.x, 0, way.z);
        }
    }
}
