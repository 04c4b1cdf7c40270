/*
 * Exercises the MVVM library through its public surface: each fact builds fresh objects, drives
 * them through a short sequence of calls and asserts on the order and content of what callbacks or
 * listeners recorded. Two private helper classes plug into the event aggregator and the
 * property-change base, so their callbacks can be observed from the test. The event test needs a
 * unique event name because the aggregator is reached through static members, so its registrations
 * outlive a single test.
 */
using System;
using System.Collections.Generic;
using Obnolia.Wpf.Mvvm;
using Obnolia.Wpf.Mvvm.Async;
using Obnolia.Wpf.Mvvm.Behaviors;
using Obnolia.Wpf.Mvvm.Commands;
using Obnolia.Wpf.Mvvm.Communication;
using Xunit;

namespace Obnolia.AkasaBochche.Tests
{
    public class MvvmTest
    {
        [Fact]
        public void CompletionRunsEachActionOnceWithTheUserState()
        {
            var handler = AsyncOperationsFactory.Create<int>();
            var calls = new List<string>();
            // The user state set before the action is registered is handed to each completion
            // action as its second argument, which is why every expected entry ends in "state".
            handler.Operation.SetUserState("state").OnCompleted((r, s) => calls.Add(r + " " + s));
            Assert.Equal(OperationStatus.Started, handler.Operation.Status);

            handler.OperationCompleted(1);
            // A second completion does not run the first action again, yet its result is what a
            // later-registered action sees: the expected list holds "1 state" once and then "late
            // 2 state".
            handler.OperationCompleted(2);
            // An action added after completion runs at registration with the stored result and
            // user state, so it still lands in calls.
            handler.Operation.OnCompleted((r, s) => calls.Add("late " + r + " " + s));

            Assert.Equal(OperationStatus.Completed, handler.Operation.Status);
            Assert.Equal(new[] { "1 state", "late 2 state" }, calls);
        }

        [Fact]
        public void FailureReachesTheErrorActionsButANullExceptionNone()
        {
            var handler = AsyncOperationsFactory.Create<int>();
            var errors = new List<Exception>();
            handler.Operation.OnError((e, s) => errors.Add(e));

            // A null exception still moves the status to Failed but invokes no error action, so
            // errors stays empty.
            handler.OperationFailed(null);
            Assert.Equal(OperationStatus.Failed, handler.Operation.Status);
            Assert.Empty(errors);

            var failure = new InvalidOperationException();
            handler.OperationFailed(failure);
            // Registering after a failure runs the action at once with the stored exception, which
            // is why failure appears twice in the expected list.
            handler.Operation.OnError((e, s) => errors.Add(e));
            Assert.Equal(new[] { failure, failure }, errors);
        }

        [Fact]
        public void RaisedDataReachesOnlyRegisteredListenersAndStaysAsLastData()
        {
            // The GUID suffix keeps this run's registrations apart from any left in the static
            // aggregator by other tests.
            var eventName = "filter " + Guid.NewGuid();
            var listener = new Listener();
            var leaving = new Listener { UnRegisterFrom = eventName };
            EventAggregator.RaiseEvent(eventName, "nobody listens");
            // Raising with no listeners stores no last data, so the lookup gives null.
            Assert.Null(EventAggregator.LastData(eventName));

            EventAggregator.Register(eventName, leaving);
            // leaving unregisters itself inside its own Invoke during the "docs" raise; listener,
            // registered after it, still receives "docs", so a removal mid-raise does not skip the
            // next listener.
            EventAggregator.Register(eventName, listener);
            EventAggregator.RaiseEvent(eventName, "docs");
            EventAggregator.UnRegister(eventName, listener);
            // With both listeners gone, "photos" reaches nobody, and the assertion below expects
            // LastData to stay "docs".
            EventAggregator.RaiseEvent(eventName, "photos");

            Assert.Equal(new object[] { "docs" }, listener.Received);
            Assert.Equal(new object[] { "docs" }, leaving.Received);
            Assert.Equal("docs", EventAggregator.LastData(eventName));
        }

        [Fact]
        public void NavigationStackCanNavigateWhileItHoldsSteps()
        {
            var stack = new NavigationStack<string>();
            var changes = 0;
            stack.PropertyChanged += (s, e) => changes++;

            stack.Push("root");
            stack.Push("docs");
            Assert.Equal("docs", stack.Pop());
            Assert.True(stack.CanNavigate);
            Assert.Equal("root", stack.Pop());
            Assert.False(stack.CanNavigate);
            stack.Push("photos");
            stack.Clear();

            Assert.False(stack.CanNavigate);
            // Four matches the times CanNavigate flips: the first Push, the Pop that empties the
            // stack, the Push of "photos" and Clear; the Push and Pop that leave steps in place
            // add none.
            Assert.Equal(4, changes);
        }

        [Fact]
        public void RelayCommandFollowsItsPredicateAndRejectsWrongParameters()
        {
            var executed = new List<string>();
            // The predicate allows only "docs", so CanExecute is false for any other string.
            var command = new RelayCommand<string>(executed.Add, p => p == "docs");

            Assert.True(command.CanExecute("docs"));
            Assert.False(command.CanExecute("photos"));
            command.Execute("docs");
            Assert.Equal(new[] { "docs" }, executed);
            // An int given to the string command's Execute throws InvalidCastException instead of
            // being ignored.
            Assert.Throws<InvalidCastException>(() => command.Execute(42));
            // The non-generic command rejects a null execute action at construction.
            Assert.Throws<ArgumentNullException>(() => new RelayCommand(null));
        }

        [Fact]
        public void WhenPropertyChangedRunsAfterTheListenersAlsoForAnEmptyName()
        {
            var observed = new Observed();
            observed.PropertyChanged += (s, e) => observed.Calls.Add("listener " + e.PropertyName);

            observed.Raise("Name");
            observed.Raise(string.Empty);

            // Each listener entry comes before the matching override entry, and the empty name
            // still reaches both; "when " ends in a space because the name is empty.
            Assert.Equal(new[] { "listener Name", "when Name", "when " }, observed.Calls);
        }

        /// <summary>
        /// Records every payload and, when UnRegisterFrom is set, removes itself from that event
        /// during its own invocation.
        /// </summary>
        private class Listener : IEventListener
        {
            public readonly List<object> Received = new List<object>();
            public string UnRegisterFrom;

            public void Invoke(object eventData)
            {
                Received.Add(eventData);
                if (UnRegisterFrom != null)
                {
                    EventAggregator.UnRegister(UnRegisterFrom, this);
                }
            }
        }

        /// <summary>
        /// Exposes the protected raise method and logs the override hook into the same Calls list
        /// the test's listener writes to, so their relative order can be asserted.
        /// </summary>
        private class Observed : PropertyChangedBase
        {
            public readonly List<string> Calls = new List<string>();

            public void Raise(string propertyName)
            {
                RaisePropertyChanged(propertyName);
            }

            protected override void WhenPropertyChanged(string propertyName)
            {
                Calls.Add("when " + propertyName);
            }
        }
    }
}
