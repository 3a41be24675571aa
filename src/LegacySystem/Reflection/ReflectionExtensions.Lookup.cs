using System;
using System.Reflection;

// LegacyInterface: the lookup half of ReflectionExtensions, which turns the legacy flags into the
// reflection flags of the running .NET.

namespace LegacySystem.Reflection
{
    public static partial class ReflectionExtensions
    {
        /// <summary>
        /// Default gives what Type.GetFields() gives: the public instance and static fields.
        /// </summary>
        public static FieldInfo[] GetFields(this Type type, BindingFlags flags)
        {
            return type.GetFields(ToSystemFlags(flags));
        }

        /// <summary>
        /// A null types array matches the method by name alone.
        /// </summary>
        public static MethodInfo GetMethod(this Type type, string name, BindingFlags flags, Type[] types)
        {
            var systemFlags = ToSystemFlags(flags);
            return types == null
                ? type.GetMethod(name, systemFlags)
                : type.GetMethod(name, systemFlags, null, types, null);
        }

        /// <summary>
        /// A single flag is mapped as a whole; Public and NonPublic look at instance and static
        /// members. A combination maps flag by flag, looking at both when it names neither
        /// Instance nor Static.
        /// </summary>
        private static System.Reflection.BindingFlags ToSystemFlags(BindingFlags flags)
        {
            const System.Reflection.BindingFlags everyMember = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static;

            switch (flags)
            {
                case BindingFlags.Public:
                    return System.Reflection.BindingFlags.Public | everyMember;
                case BindingFlags.NonPublic:
                    return System.Reflection.BindingFlags.NonPublic | everyMember;
                case BindingFlags.Instance:
                    return System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
                case BindingFlags.Static:
                    return System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
                case BindingFlags.InvokeMethod:
                    return System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public | everyMember;
                case BindingFlags.FlattenHierarchy:
                    return System.Reflection.BindingFlags.FlattenHierarchy | System.Reflection.BindingFlags.Public | everyMember;
                case BindingFlags.DeclaredOnly:
                    return System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Public | everyMember;
                case BindingFlags.Default:
                    return System.Reflection.BindingFlags.Public | everyMember;
                default:
                    var systemFlags = (System.Reflection.BindingFlags)Enum.Parse(typeof(System.Reflection.BindingFlags), flags.ToString());
                    return (systemFlags & everyMember) == 0 ? systemFlags | everyMember : systemFlags;
            }
        }
    }
}
