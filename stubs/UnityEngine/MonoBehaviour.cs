// Stand-in for the Unity engine: the base of scripts. Engine.RunFrame finds their Start, Update and
// trigger methods by name, private as they are, as Unity does.
using System.Collections;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
    internal bool started;

    /// <summary>
    /// Runs the routine up to its first yield at once, then on after each frame's Update once its wait is over.
    /// </summary>
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine coroutine = new Coroutine(this, routine);
        if (coroutine.Step())
        {
            Engine.coroutines.Add(coroutine);
        }
        return coroutine;
    }

    public void StopCoroutine(Coroutine coroutine) => Engine.coroutines.Remove(coroutine);
}
