// Stand-in for the Unity engine: the base of attributes that change how the inspector draws a field.
using System;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public abstract class PropertyAttribute : Attribute
{
}
