// Stand-in for the Unity engine: a coroutine's wait of some seconds.
namespace UnityEngine;

public sealed class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}
