// Stand-in for the FullSerializer library: fsPortableReflection, which hands back the reflection view of a type.
using System;
using System.Reflection;

namespace DRATEREX.Deploy.FullSerializer
{
    public static class fsPortableReflection
    {

        /// <summary>On full .NET a type is its own reflection view.</summary>
        public static Type Resolve(Type type)
        {
            return type;
        }
    }
}
