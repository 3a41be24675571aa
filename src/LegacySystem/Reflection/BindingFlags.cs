/*
 * Reflection lookup options as a [Flags] enum; Default is 0, so ORing it in adds no bit.
 */
using System;

namespace LegacySystem.Reflection
{
    [Flags]
    public enum BindingFlags
    {
        Default = 0,
        Public = 1,
        Instance = 2,
        InvokeMethod = 8,
        NonPublic = 4,
        Static = 16,
        FlattenHierarchy = 32,
        DeclaredOnly = 64
    }
}
