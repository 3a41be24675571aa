// Stand-in for the ClassTypeReference library (namespace TypeReferences): a serializable
// reference to a class, kept as its assembly-qualified name.
using System;
using UnityEngine;

namespace TypeReferences
{
    /// <summary>
    /// Refers to a class by name (ClassRef, as Type.GetType reads it) so it can be serialized;
    /// converts to and from System.Type.
    /// </summary>
    [Serializable]
    public sealed class ClassTypeReference
    {
        [SerializeField] private string _classRef;

        [NonSerialized] private Type _type;

        public ClassTypeReference(Type type)
        {
            Type = type;
        }

        /// <summary>The class name as written when serialized; empty when no class is set.</summary>
        public string ClassRef
        {
            get { return _classRef ?? ""; }
        }

        /// <summary>The class referred to, or null when none is set or the name is unknown.</summary>
        public Type Type
        {
            get
            {
                if (_type == null && !string.IsNullOrEmpty(_classRef))
                    _type = Type.GetType(_classRef);
                return _type;
            }
            set
            {
                if (value != null && !value.IsClass)
                    throw new ArgumentException(string.Format("'{0}' is not a class type.", value.FullName), "value");
                _type = value;
                _classRef = GetClassRef(value);
            }
        }

        public static string GetClassRef(Type type)
        {
            return type != null ? type.FullName + ", " + type.Assembly.GetName().Name : "";
        }

        public override string ToString()
        {
            return Type != null ? Type.FullName : "(None)";
        }
    }
}
