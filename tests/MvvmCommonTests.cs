/*
 * Exercises ReactiveProperty notification rules. PropertyChanged and subscribers fire only when
 * the value changes, and a new subscriber is handed the current value at once. In the default
 * dispatch mode, sets from another thread are posted to the context that was current at
 * construction. CombineLatest recomputes from the newest value of each source.
 */
using System.Collections.Generic;
using System.Threading;
using MvvmCommon;
using Xunit;

namespace Lorvolin.Tests
{
    public class MvvmCommonTests
    {
        [Fact]
        public void ReactivePropertyNotifiesOnlyOnChangeAndGivesCurrentValueOnSubscribe()
        {
            // CalledThread raises each notification synchronously on the setting thread, so the
            // lists can be checked right after each set.
            var property = new ReactiveProperty<int>(1, DispatchType.CalledThread);
            var changed = new List<string>();
            property.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            var seen = new List<int>();
            var subscription = property.Subscribe(seen.Add, ex => { }, () => { });

            // Trace: the subscriber already saw 1; setting 2 notifies both listeners; the repeated
            // 2 notifies nobody; after Dispose, 3 still raises PropertyChanged but skips the
            // subscriber. This gives seen = [1, 2] and two Value events.
            property.Value = 2;
            property.Value = 2;
            subscription.Dispose();
            property.Value = 3;

            Assert.Equal(new[] { 1, 2 }, seen);
            Assert.Equal(new[] { "Value", "Value" }, changed);
            Assert.Equal(3, property.Value);
        }

        [Fact]
        public void DefaultModeNotifiesAtOnceOnItsOwnThreadAndPostsFromAnother()
        {
            SynchronizationContext saved = SynchronizationContext.Current;
            var created = new HeldContext();
            try
            {
                SynchronizationContext.SetSynchronizationContext(created);
                // Created while created is current, so posts later go there. The context is then
                // replaced to show that the context current at set time is not the one used.
                var property = new ReactiveProperty<int>();
                SynchronizationContext.SetSynchronizationContext(new HeldContext());
                var changed = 0;
                property.PropertyChanged += (s, e) => changed++;

                property.Value = 1;
                Assert.Equal(1, changed);

                // A set from another thread is queued on created rather than raised, until the
                // test runs the posted actions.
                var other = new Thread(() => property.Value = 2);
                other.Start();
                other.Join();
                Assert.Equal(1, changed);
                created.Posted.ForEach(post => post());
                Assert.Equal(2, changed);
            }
            finally
            {
                // SetSynchronizationContext applies only to this thread, so the thread leaves with
                // the context it had.
                SynchronizationContext.SetSynchronizationContext(saved);
            }
        }

        /// <summary>
        /// Records posted callbacks instead of running them, letting the test choose when queued
        /// notifications fire.
        /// </summary>
        private class HeldContext : SynchronizationContext
        {
            public readonly List<System.Action> Posted = new List<System.Action>();

            public override void Post(SendOrPostCallback d, object state) => Posted.Add(() => d(state));
        }

        [Fact]
        public void CombineLatestFollowsTheLatestValueOfEachSource()
        {
            var a = new ReactiveProperty<bool>(false, DispatchType.CalledThread);
            var b = new ReactiveProperty<bool>(false, DispatchType.CalledThread);
            // Starts false because both sources are false. Each set of b recomputes x || y from
            // the latest a and b.
            var either = ObservableHelper.CombineLatest(a, b, (x, y) => x || y).ToReactiveProperty();

            Assert.False(either.Value);
            b.Value = true;
            Assert.True(either.Value);
            b.Value = false;
            Assert.False(either.Value);
        }
    }
}
