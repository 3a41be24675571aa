// Stand-in for the Unity engine: UnityEngine.Serialization.FormerlySerializedAs.
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        /// <summary>
        /// The old name is dropped in this stub; Unity keeps it in an oldName property.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
