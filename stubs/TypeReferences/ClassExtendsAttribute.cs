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
        public ClassExtendsAttribute()
        {
        }

        public ClassExtendsAttribute(Type baseType)
        {
            BaseType = baseType;
        }

        public Type BaseType { get; private set; }

        public bool AllowAbstract { get; set; }

        /// <summary>True when the type is a class this attribute allows.</summary>
        public bool IsConstraintSatisfied(Type type)
        {
            if (type == null || !type.IsClass) return false;
            if (type.IsAbstract && !AllowAbstract) return false;
            return BaseType == null || BaseType.IsAssignableFrom(type);
        }
    }
}
