// Stand-in for the Unity engine: the scene's objects and the frame loop. RunFrame is the one call
// that Unity does not have: the host calls it once for each frame.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    internal static bool inFrame;

    /// <summary>
    /// Runs one frame of the given length in seconds: Start for each script not yet started, agents
    /// walk, trigger messages, Update, coroutines whose wait is over, then a scene load asked for
    /// during the frame. Objects made during a phase join from the next one.
    /// </summary>
    public static void RunFrame(float deltaTime)
    {
        inFrame = true;
        Time.deltaTime = deltaTime;
        Time.realtimeSinceStartup += deltaTime;
        foreach (MonoBehaviour script in Scripts().Where(script => !script.started))
        {
            script.started = true;
            Send(script, "Start");
        }
        foreach (NavMeshAgent agent in Find<NavMeshAgent>(true).Where(agent => agent.enabled))
        {
            agent.Walk(deltaTime);
        }
        SendTriggers();
        foreach (MonoBehaviour script in Scripts())
        {
            Send(script, "Update");
        }
        foreach (Coroutine coroutine in coroutines.ToArray())
        {
            if (!coroutine.owner || !coroutine.Step())
            {
                coroutines.Remove(coroutine);
            }
        }
        inFrame = false;
        SceneManager.LoadPendingScene();
    }

    internal static T[] Find<T>(bool activeOnly) where T : Object
    {
        return objects.Where(gameObject => !activeOnly || gameObject.activeInHierarchy)
            .SelectMany(gameObject => gameObject.components.Prepend<Object>(gameObject)).OfType<T>().ToArray();
    }

    /// <summary>
    /// Enabled scripts of active objects, checked as each is reached.
    /// </summary>
    private static IEnumerable<MonoBehaviour> Scripts()
    {
        return Find<MonoBehaviour>(true).Where(script => script && script.enabled && script.gameObject.activeInHierarchy);
    }

    /// <summary>
    /// A trigger box touches a solid box while they overlap and one of the two has a Rigidbody. The
    /// scripts of both objects hear when that starts and when it stops.
    /// </summary>
    private static void SendTriggers()
    {
        BoxCollider[] boxes = Find<BoxCollider>(true);
        foreach (BoxCollider trigger in boxes.Where(box => box.isTrigger))
        {
            List<Collider> touching = boxes.Where(box => !box.isTrigger && trigger.Overlaps(box)
                && (trigger.GetComponent<Rigidbody>() || box.GetComponent<Rigidbody>())).ToList<Collider>();
            foreach (Collider other in touching.Except(trigger.touching))
            {
                SendBoth(trigger, other, "OnTriggerEnter");
            }
            foreach (Collider other in trigger.touching.Except(touching).Where(other => other))
            {
                SendBoth(trigger, other, "OnTriggerExit");
            }
            trigger.touching = touching;
        }
    }

    private static void SendBoth(Collider a, Collider b, string message)
    {
        foreach (MonoBehaviour script in a.gameObject.components.OfType<MonoBehaviour>().ToArray())
        {
            Send(script, message, b);
        }
        foreach (MonoBehaviour script in b.gameObject.components.OfType<MonoBehaviour>().ToArray())
        {
            Send(script, message, a);
        }
    }

    private static void Send(MonoBehaviour script, string message, params object[] args)
    {
        MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}
