// Stand-in for the Unity engine: random numbers.
namespace UnityEngine;

public static class Random
{
    private static readonly System.Random generator = new System.Random();

    /// <summary>
    /// The upper bound is left out.
    /// </summary>
    public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
}
