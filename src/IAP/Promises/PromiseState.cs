/*
 * Three settlement states; Pending is 0, so it is the default value.
 */
namespace DRATEREX.IAP.Promises {
    public enum PromiseState {
        Pending, 
        Rejected, 
        Resolved
    }
}
