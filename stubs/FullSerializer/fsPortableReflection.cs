// Stand-in for the FullSerializer library: fsPortableReflection, which hands back the reflection view of a type.
using System;
using System.Reflection;

namespace DRATEREX.Deploy.FullSerializer
{
    public static class fsPortableReflection
    {
        public static readonly Type[] EmptyTypes = new Type[0];

        /// <summary>On full .NET a type is its own reflection view.</summary>
        public static Type Resolve(Type type)
        {
            return type;
        }

        public static bool HasAttribute<TAttribute>(MemberInfo element) where TAttribute : Attribute
        {
            return element != null && element.IsDefined(typeof(TAttribute), true);
        }

        public static TAttribute GetAttribute<TAttribute>(MemberInfo element) where TAttribute : Attribute
        {
            return element == null ? null : (TAttribute)element.GetCustomAttribute(typeof(TAttribute), true);
        }
    }
}
