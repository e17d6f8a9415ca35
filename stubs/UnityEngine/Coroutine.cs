// Stand-in for the Unity engine: a routine started by a script, resumed by Engine.RunFrame.
using System.Collections;

namespace UnityEngine;

public sealed class Coroutine
{
    internal readonly MonoBehaviour owner;
    private readonly IEnumerator routine;
    private float resumeTime;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine)
    {
        this.owner = owner;
        this.routine = routine;
    }

    /// <summary>
    /// Goes on to the routine's next yield once its wait is over: a WaitForSeconds, or a yielded
    /// IEnumerator (a CustomYieldInstruction) until it ends. False once the routine has ended.
    /// </summary>
    internal bool Step()
    {
        if ((routine.Current is IEnumerator wait && wait.MoveNext()) || Time.realtimeSinceStartup < resumeTime)
        {
            return true;
        }
        if (!routine.MoveNext())
        {
            return false;
        }
        resumeTime = routine.Current is WaitForSeconds seconds ? Time.realtimeSinceStartup + seconds.seconds : 0;
        return true;
    }
}
