using UnityEngine;

/// <summary>
/// The prefabs, built once: those that Resources.Load names are registered there.
/// </summary>
public static class Prefabs
{
    public static void Build()
    {
    }
}
