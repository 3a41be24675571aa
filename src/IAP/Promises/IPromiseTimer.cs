/*
 * Wait methods return promises tied to a number of seconds or to TimeData predicates, and Update
 * takes a float deltaTime.
 */
using System; 

namespace DRATEREX.IAP.Promises {
    public interface IPromiseTimer {
        IPromise WaitFor(float seconds);
        IPromise WaitUntil(Func<TimeData, bool> predicate);
        IPromise WaitWhile(Func<TimeData, bool> predicate);
        void Update(float deltaTime);
    }
}
