using UnityEngine;

/// <summary>
/// Marks a field the inspector shows but does not let you edit. It changes nothing at run time.
/// Kept in the global namespace so every script can use it without a using.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}
