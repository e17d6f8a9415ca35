// Stand-in for the Unity engine: lookups that reach inactive objects too.
namespace UnityEngine;

public static class Resources
{
    public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.Find<T>(false);
}
