// IAP: the rules of the module's promise library (then, catch, all, race, settle once).
using System;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.IAP.Promises;
using UnityEngine;
using Xunit;

namespace TownTests.IAP
{
    [Collection("Engine")]
    public class PromiseTests
    {
        [Fact]
        public void ThenPassesValuesAndConvertsAlongTheChain()
        {
            Engine.Reset();
            var source = new Promise<int>();
            var seen = new List<string>();

            source.Then(v => seen.Add("first " + v))
                .Then(v => v * 2)
                .Then(v => seen.Add("second " + v));
            Assert.Empty(seen);

            source.Resolve(21);

            Assert.Equal(new[] { "first 21", "second 42" }, seen);
        }

        private static void Fail(string message)
        {
            throw new InvalidOperationException(message);
        }

        [Fact]
        public void HandlerAddedAfterSettlingRunsAtOnce()
        {
            Engine.Reset();
            var promise = new Promise();
            promise.Resolve();
            var ran = false;

            promise.Then(() => ran = true);

            Assert.True(ran);
        }

        [Fact]
        public void ErrorSkipsLaterThensAndReachesCatch()
        {
            Engine.Reset();
            var source = new Promise<string>();
            var laterRan = false;
            Exception caught = null;

            source.Then(v => Fail("broken " + v))
                .Then(v => laterRan = true)
                .Catch(e => caught = e);
            source.Resolve("step");

            Assert.False(laterRan);
            Assert.IsType<InvalidOperationException>(caught);
            Assert.Equal("broken step", caught.Message);
        }

        [Fact]
        public void RejectionPassesThroughChainedPromisesToCatch()
        {
            Engine.Reset();
            var source = new Promise();
            var inner = new Promise<int>();
            Exception caught = null;
            var valueSeen = false;

            source.Then(() => (IPromise<int>) inner)
                .Then(v => valueSeen = true)
                .Catch(e => caught = e);
            source.Resolve();
            Assert.Null(caught);

            var error = new Exception("inner failed");
            inner.Reject(error);

            Assert.False(valueSeen);
            Assert.Same(error, caught);
        }

        [Fact]
        public void HandledRejectionResolvesTheCatchPromise()
        {
            Engine.Reset();
            var source = new Promise();
            var afterCatch = false;

            source.Catch(e => { }).Then(() => afterCatch = true);
            source.Reject(new Exception("x"));

            Assert.True(afterCatch);
        }

        [Fact]
        public void PromiseSettlesOnlyOnce()
        {
            Engine.Reset();
            var promise = new Promise<int>();
            promise.Resolve(1);

            Assert.Throws<PromiseException>(() => promise.Resolve(2));
            Assert.Throws<PromiseException>(() => promise.Reject(new Exception()));
            Assert.Equal(PromiseState.Resolved, promise.CurState);
        }

        [Fact]
        public void DoneReportsUnhandledRejection()
        {
            Engine.Reset();
            var promise = new Promise();
            Exception reported = null;
            EventHandler<ExceptionEventArgs> handler = (s, e) => reported = e.Exception;
            Promise.UnhandledException += handler;
            try
            {
                promise.Done();
                promise.Reject(new Exception("lost"));
            }
            finally
            {
                Promise.UnhandledException -= handler;
            }

            Assert.Equal("lost", reported.Message);
        }

        [Fact]
        public void AllResolvesWithValuesInOrderOnceEveryPromiseResolved()
        {
            Engine.Reset();
            var first = new Promise<string>();
            var second = new Promise<string>();
            IEnumerable<string> result = null;

            Promise<string>.All(new IPromise<string>[] { first, second }).Then(values => result = values);
            second.Resolve("b");
            Assert.Null(result);
            first.Resolve("a");

            Assert.Equal(new[] { "a", "b" }, result.ToArray());
        }

        [Fact]
        public void AllRejectsWithTheFirstRejection()
        {
            Engine.Reset();
            var first = new Promise<int>();
            var second = new Promise<int>();
            Exception caught = null;

            Promise<int>.All(first, second).Catch(e => caught = e);
            second.Reject(new Exception("second"));
            first.Reject(new Exception("first"));

            Assert.Equal("second", caught.Message);
        }

        [Fact]
        public void AllOfNothingResolvesAtOnce()
        {
            Engine.Reset();
            IEnumerable<int> result = null;

            Promise<int>.All(new IPromise<int>[0]).Then(values => result = values);

            Assert.Empty(result);
        }

        [Fact]
        public void RaceSettlesWithTheFirstToSettle()
        {
            Engine.Reset();
            var slow = new Promise<int>();
            var fast = new Promise<int>();
            var results = new List<int>();

            Promise<int>.Race(slow, fast).Then(v => results.Add(v));
            fast.Resolve(2);
            slow.Resolve(1);

            Assert.Equal(new[] { 2 }, results);
            Assert.Throws<InvalidOperationException>(() => Promise<int>.Race(new IPromise<int>[0]));
        }

        [Fact]
        public void ThenAllAndThenRaceChainCombinedPromises()
        {
            Engine.Reset();
            var source = new Promise<int>();
            var a = new Promise<int>();
            var b = new Promise<int>();
            int sum = 0;
            int first = 0;

            source.ThenAll(v => new IPromise<int>[] { a, b }).Then(values => sum = values.Sum());
            source.ThenRace(v => new IPromise<int>[] { a, b }).Then(v => first = v);
            source.Resolve(0);
            b.Resolve(5);
            a.Resolve(3);

            Assert.Equal(8, sum);
            Assert.Equal(5, first);
        }

        [Fact]
        public void PromiseTimerResolvesAfterTheWaitedTime()
        {
            Engine.Reset();
            var timer = new PromiseTimer();
            var done = false;
            timer.WaitFor(2f).Then(() => done = true);

            timer.Update(0.5f);
            timer.Update(1f);
            Assert.False(done);
            timer.Update(0.5f);

            Assert.True(done);
        }
    }
}
