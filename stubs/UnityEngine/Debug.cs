// Stand-in for the Unity engine: the console writes to standard error; there is no renderer for rays.
using System;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);

    public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));

    public static void LogWarning(object message) => Log(message);

    public static void LogWarningFormat(string format, params object[] args) => LogFormat(format, args);

    public static void DrawRay(Vector3 start, Vector3 dir, Color color)
    {
    }
}
