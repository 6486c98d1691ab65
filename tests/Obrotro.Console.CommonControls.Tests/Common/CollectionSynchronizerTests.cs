/*
 * Tests CollectionSynchronizer and its typed form. Each test changes a plain list by hand, then
 * passes the matching change arguments through Deliver. The converters wrap first-list items in
 * Wrapper for the second list and unwrap them on the way back. Wrapper records its disposal, so a
 * test can check which converted items the synchronizer disposes. The checks show that it disposes
 * only wrappers it created after start-up, when they are replaced, removed by a reset, or when the
 * synchronizer itself is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using Obrotro.Console.CommonControls.ListSynchronizer;
using Xunit;

namespace Obrotro.Console.CommonControls.Tests.Common
{
    /// <summary>
    /// Mono's CollectionChangedEventManager is not implemented, so the lists here are plain lists and each
    /// change is delivered to the synchronizer as the event manager would deliver it.
    /// </summary>
    public class CollectionSynchronizerTests
    {
        /// <summary>
        /// Dispose asserts that it has not run before, so any item the synchronizer disposes twice
        /// fails the test.
        /// </summary>
        internal sealed class Wrapper : IDisposable
        {
            public Wrapper(object value)
            {
                Value = value;
            }

            public object Value { get; }

            public bool Disposed { get; private set; }

            public void Dispose()
            {
                Assert.False(Disposed);
                Disposed = true;
            }
        }

        /// <summary>
        /// The synchronizer must return true, accepting the event as one sent for
        /// CollectionChangedEventManager.
        /// </summary>
        internal static void Deliver(IWeakEventListener synchronizer, IList sender, NotifyCollectionChangedEventArgs args)
        {
            Assert.True(synchronizer.ReceiveWeakEvent(typeof(CollectionChangedEventManager), sender, args));
        }

        private static object ToSecond(object x)
        {
            return new Wrapper(x);
        }

        private static object ToFirst(object x)
        {
            return ((Wrapper)x).Value;
        }

        /// <summary>
        /// Unwraps the second list for comparison with plain values; an item that is not a Wrapper
        /// makes the cast throw.
        /// </summary>
        private static IEnumerable<object> Values(IList wrappers)
        {
            foreach (Wrapper w in wrappers)
            {
                yield return w.Value;
            }
        }

        [Fact]
        public void StartUpCopiesTheFilledListIntoTheEmptyOneThroughTheConverter()
        {
            var first = new ArrayList { 1, 2 };
            var second = new ArrayList();
            // The filled first list is copied into the empty second through ToSecond. At 836 the
            // empty list is the first one, so the copy runs the other way through ToFirst.
            new CollectionSynchronizer(first, second, ToSecond, ToFirst, true);
            Assert.Equal(new object[] { 1, 2 }, Values(second));

            var third = new ArrayList();
            new CollectionSynchronizer(third, second, ToSecond, ToFirst, true);
            Assert.Equal(new object[] { 1, 2 }, third.ToArray());
        }

        [Fact]
        public void OneListMustBeEmpty()
        {
            var ex = Assert.Throws<InvalidOperationException>(() => new CollectionSynchronizer(new ArrayList { 1 }, new ArrayList { 2 }));
            Assert.Equal("At least one list must be empty", ex.Message);
        }

        [Fact]
        public void AddRemoveAndReplaceAreMirroredAndConvertedItemsDisposed()
        {
            var first = new ArrayList { 1 };
            var second = new ArrayList();
            var synchronizer = new CollectionSynchronizer(first, second, ToSecond, ToFirst, true);
            // The wrapper made at start-up is kept to show later that removing it does not dispose
            // it.
            var copiedAtStartUp = (Wrapper)second[0];

            first.Insert(0, 0);
            // Add of item 0 at index 0 inserts its wrapper at the same index: second becomes
            // [W(0), W(1)].
            Deliver(synchronizer, first, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, 0, 0));
            Assert.Equal(new object[] { 0, 1 }, Values(second));
            var added = (Wrapper)second[0];

            first[0] = 5;
            // Replace arguments are new item 5, old item 0, index 0; the wrapper created for the
            // earlier add is disposed and replaced.
            Deliver(synchronizer, first, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, (object)5, (object)0, 0));
            Assert.Equal(new object[] { 5, 1 }, Values(second));
            Assert.True(added.Disposed);

            first.RemoveAt(1);
            Deliver(synchronizer, first, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, 1, 1));
            Assert.Equal(new object[] { 5 }, Values(second));
            Assert.False(copiedAtStartUp.Disposed);

            // A change to the second list flows back: W(7) is unwrapped and 7 is appended to
            // first, giving [5, 7].
            second.Add(new Wrapper(7));
            Deliver(synchronizer, second, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, second[1], 1));
            Assert.Equal(new object[] { 5, 7 }, first.ToArray());

            var last = (Wrapper)second[0];
            // second[0] is the wrapper made for 5 during the replace, so disposing the
            // synchronizer disposes it.
            synchronizer.Dispose();
            Assert.True(last.Disposed);
        }

        [Fact]
        public void AnAddWithoutAPositionAppendsTheItems()
        {
            var first = new ArrayList { 1 };
            var second = new ArrayList();
            var synchronizer = new CollectionSynchronizer(first, second);

            first.AddRange(new[] { 2, 3 });
            // Without a starting index the added items go to the end: [1] becomes [1, 2, 3]. No
            // converters are given, so items are copied unchanged.
            Deliver(synchronizer, first, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new[] { 2, 3 }));
            Assert.Equal(new object[] { 1, 2, 3 }, second.ToArray());
        }

        [Fact]
        public void AfterDisposeARemovalDisposesNoItemAgain()
        {
            var first = new ArrayList();
            var second = new ArrayList();
            var synchronizer = new CollectionSynchronizer(first, second, ToSecond, ToFirst, true);
            first.Add(1);
            Deliver(synchronizer, first, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, 1, 0));
            synchronizer.Dispose();

            first.RemoveAt(0);
            // There is no assert here; if the removal disposed the wrapper a second time,
            // Wrapper.Dispose would fail the test.
            Deliver(synchronizer, first, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, 1, 0));
        }

        [Fact]
        public void ItemsConvertedOnAResetAreDisposedWithTheSynchronizer()
        {
            System.Windows.Threading.Dispatcher.CurrentDispatcher.VerifyAccess();
            var first = new List<string> { "a" };
            var second = new List<Wrapper>();
            var typed = new CollectionSynchronizer<string, Wrapper>(first, second, s => new Wrapper(s), w => (string)w.Value, true);
            // The typed second list is empty and nothing was copied, so the Reset builds W("a")
            // from first. The untyped pair at 915 does the same with 1 after its add is left
            // undelivered.
            Deliver(typed, first, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            var untypedFirst = new ArrayList();
            var untypedSecond = new ArrayList();
            var untyped = new CollectionSynchronizer(untypedFirst, untypedSecond, ToSecond, ToFirst, true);
            untypedFirst.Add(1);
            Deliver(untyped, untypedFirst, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

            typed.Dispose();
            untyped.Dispose();
            Assert.True(second[0].Disposed);
            Assert.True(((Wrapper)untypedSecond[0]).Disposed);
        }

        [Fact]
        public void TypedSynchronizerMirrorsChangesAndDisposesWhatItConverted()
        {
            System.Windows.Threading.Dispatcher.CurrentDispatcher.VerifyAccess();
            var first = new List<string> { "a" };
            var second = new List<Wrapper> { new Wrapper("a") };
            // Both lists already hold one item and Start is called explicitly; original comes from
            // the test, not a converter, so it is never disposed.
            var synchronizer = new CollectionSynchronizer<string, Wrapper>(first, second, s => new Wrapper(s), w => (string)w.Value, true);
            synchronizer.Start();
            var original = second[0];

            first.Add("b");
            Deliver(synchronizer, first, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, "b", 1));
            var added = second[1];
            Assert.Equal("b", added.Value);

            first.Reverse();
            // Reversing ["a", "b"] gives ["b", "a"]; the Move of "b" from index 1 to 0 reorders
            // the existing wrappers without converting again.
            Deliver(synchronizer, first, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, "b", 0, 1));
            Assert.Equal(new[] { added, original }, second);

            second.Add(new Wrapper("c"));
            Deliver(synchronizer, second, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, second[2], 2));
            Assert.Equal(new[] { "b", "a", "c" }, first);

            first.Clear();
            first.Add("d");
            // After the clear and add, the Reset rebuilds second as the single W("d"). The wrapper
            // created for "b" is disposed and the one supplied by the test is left alone.
            Deliver(synchronizer, first, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            Assert.Equal("d", Assert.Single(second).Value);
            Assert.True(added.Disposed);
            Assert.False(original.Disposed);
        }
    }
}
