/*
 * Declares the value kinds of a serialized data tree, the hooks a type can implement around its
 * own serialization, and the member-selection modes.
 */
using System;

namespace FullSerializer
{
    public enum fsDataType
    {
        Array = 0,
        Object = 1,
        Double = 2,
        Int64 = 3,
        Boolean = 4,
        String = 5,
        Null = 6
    }

    public interface fsISerializationCallbacks
    {
        void OnBeforeSerialize(Type storageType);
        /// <summary>
        /// The after-serialize and before-deserialize hooks take fsData by ref, so an implementer
        /// can replace the whole data node.
        /// </summary>
        void OnAfterSerialize(Type storageType, ref fsData data);
        void OnBeforeDeserialize(Type storageType, ref fsData data);
        void OnAfterDeserialize(Type storageType);
    }

    public enum fsMemberSerialization
    {
        OptIn = 0,
        OptOut = 1,
        Default = 2
    }
}
