// Stand-in for the Unity engine: frame time. Engine.RunFrame advances it by each frame's length, so
// the frames run are this stand-in's real time too.
namespace UnityEngine;

public static class Time
{
    public static float deltaTime { get; internal set; }

    public static float realtimeSinceStartup { get; internal set; }
}
