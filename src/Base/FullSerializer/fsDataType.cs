/*
 * Lists the kinds of value a serialized data node can hold.
 */
using System;

namespace DRATEREX.Base.FullSerializer {
    public enum fsDataType {
        Array,

        Object,

        Double,

        Int64,

        Boolean,

        String,

        Null
    }
}
