/*
 * Hooks that run around serialization and deserialization; the after-serialize and
 * before-deserialize hooks get the data by ref and may replace it.
 */
using System;
using DRATEREX.Base.FullSerializer;

namespace DRATEREX.Base.FullSerializer {

    public interface fsISerializationCallbacks {
        void OnBeforeSerialize(Type storageType);

        void OnAfterSerialize(Type storageType, ref fsData data);

        void OnBeforeDeserialize(Type storageType, ref fsData data);

        void OnAfterDeserialize(Type storageType);
    }
}
