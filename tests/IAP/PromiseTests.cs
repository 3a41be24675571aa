// IAP: the rules of the module's promise library (then, catch, all, race, settle once).
using System;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.IAP.Promises;
using UnityEngine;
using Xunit;

namespace TownTests.IAP
{
    /// <summary>
    /// Tests in the "Engine" collection share static engine state, so xUnit runs them one after
    /// another, and each test starts with Engine.Reset.
    /// </summary>
    [Collection("Engine")]
    public class PromiseTests
    {
        [Fact]
        public void ThenPassesValuesAndConvertsAlongTheChain()
        {
            Engine.Reset();
            var source = new Promise<int>();
            var seen = new List<string>();

            // No callback runs yet. The middle Then returns a value, so the chain's value changes
            // from 21 to 42 before the last callback sees it.
            source.Then(v => seen.Add("first " + v))
                .Then(v => v * 2)
                .Then(v => seen.Add("second " + v));
            Assert.Empty(seen);

            // Resolve runs the whole chain before it returns, which is why the asserts right after
            // it see both entries.
            source.Resolve(21);

            Assert.Equal(new[] { "first 21", "second 42" }, seen);
        }

        private static void Fail(string message)
        {
            throw new InvalidOperationException(message);
        }

        [Fact]
        public void ErrorSkipsLaterThensAndReachesCatch()
        {
            Engine.Reset();
            var source = new Promise<string>();
            var laterRan = false;
            Exception caught = null;

            // The first callback throws "broken step". The second Then is passed over, and Catch
            // gets an InvalidOperationException carrying that message.
            source.Then(v => Fail("broken " + v))
                .Then(v => laterRan = true)
                .Catch(e => caught = e);
            source.Resolve("step");

            Assert.False(laterRan);
            Assert.IsType<InvalidOperationException>(caught);
            Assert.Equal("broken step", caught.Message);
        }

        [Fact]
        public void ThreadPromiseWhoseActionThrowsIsRejected()
        {
            Engine.Reset();
            Exception caught = null;

            // The action runs away from the test's thread, so the test pumps until the rejection
            // arrives or the limit of 5 passes. Only the end of the message is checked.
            new ThreadPromise(() => Fail("disk full")).Catch(e => caught = e);

            Assert.True(Tests.Base.BaseTestSupport.RunUntil(() => caught != null, 5));
            Assert.EndsWith("disk full", caught.Message);
        }

        [Fact]
        public void PromiseSettlesOnlyOnce()
        {
            Engine.Reset();
            var promise = new Promise<int>();
            promise.Resolve(1);

            // Once resolved, both a second Resolve and a Reject throw PromiseException, and the
            // state stays Resolved.
            Assert.Throws<PromiseException>(() => promise.Resolve(2));
            Assert.Throws<PromiseException>(() => promise.Reject(new Exception()));
            Assert.Equal(PromiseState.Resolved, promise.CurState);
        }

        [Fact]
        public void AllResolvesWithValuesInOrderOnceEveryPromiseResolved()
        {
            Engine.Reset();
            var first = new Promise<string>();
            var second = new Promise<string>();
            IEnumerable<string> result = null;

            // All waits for every promise, so result is still null after only the second resolves.
            // Values come in the input array's order, not settling order, so "a" leads though it
            // settled last.
            Promise<string>.All(new IPromise<string>[] { first, second }).Then(values => result = values);
            second.Resolve("b");
            Assert.Null(result);
            first.Resolve("a");

            Assert.Equal(new[] { "a", "b" }, result.ToArray());
        }

        [Fact]
        public void RaceSettlesWithTheFirstToSettle()
        {
            Engine.Reset();
            var slow = new Promise<int>();
            var fast = new Promise<int>();
            var results = new List<int>();

            // fast settles first, so Race yields 2, and slow's later Resolve adds nothing. Race
            // over an empty array throws InvalidOperationException at once.
            Promise<int>.Race(slow, fast).Then(v => results.Add(v));
            fast.Resolve(2);
            slow.Resolve(1);

            Assert.Equal(new[] { 2 }, results);
            Assert.Throws<InvalidOperationException>(() => Promise<int>.Race(new IPromise<int>[0]));
        }
    }
}
