// J5: the parents lock gate asks for digits; right answer passes, wrong answer clears, close refuses.
using System.Collections.Generic;
using DPParentsLock;
using DPParentsLock.UI;
using TownHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TownTests.Modules
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, never in parallel, so this test shares
    /// the engine's static state with the other Engine tests without racing them.
    /// </summary>
    [Collection("Engine")]
    public class ParentsLockTests
    {
        [Fact]
        public void RightAnswerPassesWrongAnswerClearsCloseRefuses()
        {
            Engine.Reset();
            using (new World())
            {
                ModulePrefabs.RegisterParentsLock();
                List<bool> outcomes = new List<bool>();

                // The callback is the list's Add, so each result the lock reports is appended in
                // order, and the later checks can tell how many results came and which.
                DPParentsLockManager.Show(outcomes.Add);
                Engine.Frame();
                Assert.True(DPParentsLockManager.IsActiveAndVisible);
                DPParentsLockManager manager = ParentsLockDriver.FindParentsLock();

                // Wrong answer: nothing is called back, the slots are cleared, the lock stays.
                int[] answer = ParentsLockDriver.ParentsLockAnswer(manager);
                // Only the first digit is changed: adding one modulo ten keeps it a digit and
                // always makes it differ from the right one, so 9 becomes 0 and 3 becomes 4.
                int[] wrong = { (answer[0] + 1) % 10, answer[1], answer[2] };
                ParentsLockDriver.EnterDigits(manager, wrong);
                Assert.Empty(outcomes);
                Assert.True(DPParentsLockManager.IsActiveAndVisible);
                // Passing true includes inactive slots too, so every slot must be empty.
                foreach (DPParentsLockUIEnteredDigit slot in manager.GetComponentsInChildren<DPParentsLockUIEnteredDigit>(true))
                {
                    Assert.Equal("", slot.GetComponent<Text>().text);
                }

                // Right answer: true, and the lock closes.
                ParentsLockDriver.PassParentsLock();
                Assert.Equal(new List<bool> { true }, outcomes);
                Assert.False(DPParentsLockManager.IsActiveAndVisible);

                // Close: false.
                DPParentsLockManager.Show(outcomes.Add);
                ((Button)ParentsLockDriver.FindParentsLock().Get("btn_Close")).Press();
                // The close button adds false after the earlier true.
                Assert.Equal(new List<bool> { true, false }, outcomes);
                Assert.False(DPParentsLockManager.IsActiveAndVisible);
            }
        }
    }
}
