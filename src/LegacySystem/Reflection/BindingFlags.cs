using System;

namespace LegacySystem.Reflection
{
    [Flags]
    public enum BindingFlags
    {
        /// <summary>
        /// Default is 0, the value an unset field of this type reads.
        /// </summary>
        Default = 0,
        Public = 1,
        Instance = 2,
        InvokeMethod = 3,
        NonPublic = 4,
        Static = 5,
        FlattenHierarchy = 6,
        DeclaredOnly = 7
    }
}
