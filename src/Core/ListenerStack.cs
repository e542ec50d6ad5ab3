using System;
using System.Collections.Generic;

namespace Belsavel.Core
{
    /// <summary>
    /// A stack that tells its listener about every change, with the index of the item pushed,
    /// popped or removed. The top of the stack is the last item of ItemList.
    /// </summary>
    public class ListenerStack<T>
    {
        private readonly List<T> _items = new List<T>();

        public Action<ListenerStackActionType, int> OnStackChanged { get; set; } = delegate { };

        public List<T> ItemList
        {
            get { return _items; }
        }

        /// <summary>
        /// The top item, or the default value when the stack is empty.
        /// </summary>
        public T Peek()
        {
            return _items.Count > 0 ? _items[_items.Count - 1] : default(T);
        }

        /// <summary>
        /// Replaces the contents: the old items are popped and the new ones pushed in order, so
        /// listeners see every change.
        /// </summary>
        public void Initialize(T[] items)
        {
            Clear();
            foreach (T item in items)
            {
                Push(item);
            }
        }

        /// <summary>
        /// Pops every item, the top first.
        /// </summary>
        public void Clear()
        {
            while (_items.Count > 0)
            {
                int index = _items.Count - 1;
                _items.RemoveAt(index);
                OnStackChanged(ListenerStackActionType.Pop, index);
            }
        }

        public void Push(T item)
        {
            _items.Add(item);
            OnStackChanged(ListenerStackActionType.Push, _items.Count - 1);
        }

        /// <summary>
        /// Removes the topmost occurrence of the item, wherever it is. An item that is not on the
        /// stack changes nothing and is not reported.
        /// </summary>
        public void Remove(T item)
        {
            int index = _items.LastIndexOf(item);
            if (index < 0)
            {
                return;
            }

            _items.RemoveAt(index);
            OnStackChanged(ListenerStackActionType.Remove, index);
        }
    }
}
