// Stand-in for the ClassTypeReference library (namespace TypeReferences): limits a
// ClassTypeReference field to classes that derive from a base type.
using System;
using UnityEngine;

namespace TypeReferences
{
    /// <summary>
    /// Only classes deriving from BaseType (abstract ones excluded unless AllowAbstract) may be chosen.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ClassExtendsAttribute : PropertyAttribute
    {

        public ClassExtendsAttribute(Type baseType)
        {
            BaseType = baseType;
        }

        public Type BaseType { get; private set; }
    }
}
