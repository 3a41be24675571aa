/*
 * Extension methods on Type that wrap reflection queries. The IsClass and IsEnum wrappers return
 * the matching Type property directly. The GetFields and GetMethod overloads forward to wider
 * overloads of this partial class, filling in BindingFlags.Default and a null type list where the
 * caller gave none.
 */
using System;
using System.Reflection;

// LegacyInterface: contains helping methods or classes to support previous NET version 

namespace LegacySystem.Reflection
{
    public static partial class ReflectionExtensions
    {
        public static bool IsClass(this Type type)
        {
            return type.IsClass;
        }

        public static bool IsEnum(this Type type) {
            return type.IsEnum;
        }

        public static FieldInfo[] GetFields(this Type type)
        {
            return GetFields(type, BindingFlags.Default);
        }

        public static MethodInfo GetMethod(this Type type, string name)
        {
            return GetMethod(type, name, BindingFlags.Default, null);
        }
        /// <summary>
        /// Works like the two-argument form but passes the caller's parameter types on, together
        /// with BindingFlags.Default.
        /// </summary>
        public static MethodInfo GetMethod(this Type type, string name, Type[] types)
        {
            return GetMethod(type, name, BindingFlags.Default, types);
        }

        public static MethodInfo GetMethod(this Type t, string name, BindingFlags flags)
        {
            return GetMethod(t, name, flags, null);
        }

        /// <summary>
        /// Compares against a fixed set of fourteen types. Decimal, string and any enum type match
        /// none of them, so they return false.
        /// </summary>
        public static bool IsPrimitive(this Type current)
        {

            return current == typeof(bool)
                              || current == typeof(byte) || current == typeof(sbyte)
                              || current == typeof(short) || current == typeof(ushort)
                              || current == typeof(int) || current == typeof(uint)
                              || current == typeof(long) || current == typeof(ulong)
                              || current == typeof(System.IntPtr) || current == typeof(System.UIntPtr)
                              || current == typeof(char) || current == typeof(double) || current == typeof(float);

        }
    }
}
