/*
 * Extends Stack<T> so that Push and Pop raise CollectionChanged and a Count PropertyChanged after
 * the base operation runs, which lets bound views follow the stack. Enumeration through the
 * IEnumerable interfaces goes from bottom to top, so the reported indices line up and the top item
 * sits at index Count - 1. Push and Pop hide the base members rather than override them, so calls
 * made through a Stack<T> reference raise no events.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace WebUI
{
    public class ObservableStack<T> : Stack<T>, INotifyCollectionChanged, INotifyPropertyChanged, IEnumerable<T>, IEnumerable
    {
        public new virtual void Push(T item)
        {
            base.Push(item);
            OnCollectionChanged(NotifyCollectionChangedAction.Add, item);
        }

        public new virtual T Pop()
        {
            T item = base.Pop();
            OnCollectionChanged(NotifyCollectionChangedAction.Remove, item);
            return item;
        }

        /// <summary>
        /// Peeks at the top item of the stack, throwing an
        /// <see cref="System.IndexOutOfRangeException"/> if the stack is empty.
        /// </summary>
        /// <returns>The top item of the stack.</returns>
        public T Seek()
        {
            if (Count == 0) throw new System.IndexOutOfRangeException();
            return Peek();
        }

        /// <summary>
        /// A foreach over a variable typed as ObservableStack&lt;T&gt; binds to the public
        /// Stack&lt;T&gt; enumerator and yields the top item first. Only callers that go through
        /// these interfaces, such as collection views, get the bottom-first order.
        /// </summary>
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetReverseEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetReverseEnumerator();

        private IEnumerator<T> GetReverseEnumerator()
        {
            // ToArray copies the items top first, so walking the copy backwards yields them bottom
            // first. The copy is made on the first MoveNext, and later pushes or pops do not
            // change an enumeration already in progress.
            var arr = ToArray();
            for (var i = arr.Length - 1; i >= 0; i--)
                yield return arr[i];
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises a <see cref="CollectionChanged" action=""/> and <see cref="PropertyChanged" action=""/> actions.
        /// </summary>
        /// <param name="action">A NotifyCollectionChangedAction action.</param>
        /// <param name="item">The instance of type <see cref="T"/> involved in the action.</param>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedAction action, T item)
        {
            // Indices follow the bottom-first enumeration. With three items, a push makes Count 4
            // and reports index 3. A pop from four items leaves Count 3 and reports the removed
            // item at its former index 3.
            if (action == NotifyCollectionChangedAction.Remove)
            {
                CollectionChanged?.Invoke(this,
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, Count));
            }
            else if (action == NotifyCollectionChangedAction.Add)
            {
                CollectionChanged?.Invoke(this,
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, Count - 1));
            }
            else
            {
                CollectionChanged?.Invoke(this,
                    new NotifyCollectionChangedEventArgs(action, item));
            }

            OnPropertyChanged(nameof(Count));
        }


        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
