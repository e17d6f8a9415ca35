// Stand-in for the Unity engine: an inspector attribute; there is no inspector here.
using System;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeFieldAttribute : Attribute
{
}
