/*
 * Checks the stack that holds the editor's levels. Its change events use indexes counted from the
 * bottom: pushing onto two items reports Add at 2, and popping that item reports Remove at 2.
 * Enumeration runs from the root up, and Seek on an empty stack throws IndexOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using WebUI;
using Xunit;

namespace RENRATIA.Ixvivio.Tests
{
    public class ObservableStackTests
    {
        [Fact]
        public void PushAndPopRaiseTheBottomToTopIndexes()
        {
            var stack = new ObservableStack<string>();
            var events = new List<(NotifyCollectionChangedAction, int)>();
            stack.Push("a");
            stack.Push("b");
            // Subscribed after the first two pushes, so only the third push and its pop are
            // recorded.
            stack.CollectionChanged += (s, e) =>
                events.Add((e.Action, e.Action == NotifyCollectionChangedAction.Add ? e.NewStartingIndex : e.OldStartingIndex));

            stack.Push("c");
            Assert.Equal("c", stack.Pop());

            Assert.Equal(new[] { (NotifyCollectionChangedAction.Add, 2), (NotifyCollectionChangedAction.Remove, 2) }, events);
        }

        [Fact]
        public void EnumeratesFromBottomToTop()
        {
            var stack = new ObservableStack<string>();
            stack.Push("root");
            stack.Push("level 1");

            Assert.Equal(new[] { "root", "level 1" }, ((IEnumerable<string>)stack).ToArray());
        }

        [Fact]
        public void SeekOnAnEmptyStackThrows()
        {
            Assert.Throws<IndexOutOfRangeException>(() => new ObservableStack<string>().Seek());
        }
    }
}
