using UnityEngine;

/// <summary>
/// Marks a field that the inspector shows but does not let anyone edit. Its drawer is editor code.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}
