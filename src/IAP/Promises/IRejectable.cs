/*
 * Lets any object be failed from outside by passing it an Exception.
 */
using System;

namespace DRATEREX.IAP.Promises {
    public interface IRejectable {
        void Reject(Exception ex);
    }
}
