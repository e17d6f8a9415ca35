// Stand-in for the Unity engine: float maths.
using System;

namespace UnityEngine;

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}
