/*
 * Read-only Id and Name pair that identifies a promise.
 */
using System; 

namespace DRATEREX.IAP.Promises {

    public interface IPromiseInfo {
        int Id { get; }
        System.String Name { get; }
    }
}
