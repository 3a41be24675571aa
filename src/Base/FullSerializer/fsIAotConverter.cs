/*
 * Lets an ahead-of-time converter report the model type it handles and its version information.
 */
using System;
using DRATEREX.Base.FullSerializer;

namespace DRATEREX.Base.FullSerializer {
    public interface fsIAotConverter {
        Type ModelType { get; }
        fsAotVersionInfo VersionInfo { get; }
    }
}
