// Stand-in for the Unity engine: the base of every engine object.
using System.Linq;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

    internal virtual bool isDestroyed => destroyed;

    /// <summary>
    /// As in Unity, a destroyed object counts as null.
    /// </summary>
    public static implicit operator bool(Object obj) => !IsNull(obj);

    public static bool operator ==(Object x, Object y) => IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y);

    public static bool operator !=(Object x, Object y) => !(x == y);

    public override bool Equals(object other) => other is Object obj && this == obj;

    public override int GetHashCode() => base.GetHashCode();

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    /// <summary>
    /// Active objects only, in the order they were made.
    /// </summary>
    public static T[] FindObjectsOfType<T>() where T : Object => Engine.Find<T>(true);

    private static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.isDestroyed;
}
