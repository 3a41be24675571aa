/*
 * Pairs a rejection callback with an IRejectable; both fields are null in a default instance.
 */
using System;

namespace DRATEREX.IAP.Promises {
    public struct RejectHandler {
        public Action<Exception> callback;
        public IRejectable rejectable;
    }
}
