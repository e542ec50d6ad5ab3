/*
 * The delegate gives the count and makes and sets up controllers; the pool owns the list, in index
 * order, and hands it out through the indexer and enumeration.
 */
using System.Collections;
using System.Collections.Generic;

namespace Belsavel.UI
{
    /// <summary>
    /// Keeps one view controller per index of its delegate's PoolCount. Refresh reuses the
    /// controllers it has, makes and presents the missing ones, and dismisses the ones past the
    /// count.
    /// </summary>
    public class ViewControllerPool<T> : IEnumerable<T> where T : IPoolableViewController
    {
        private readonly IViewControllerPoolDelegate<T> _delegate;
        private readonly List<T> _controllers = new List<T>();

        public ViewControllerPool(IViewControllerPoolDelegate<T> poolDelegate)
        {
            _delegate = poolDelegate;
        }

        public T this[int index]
        {
            get
            {
                return _controllers[index];
            }
        }

        public void Refresh()
        {
            // Read once per Refresh; a count of 0 dismisses every controller below.
            int count = _delegate.PoolCount;
            for(int index = 0; index < count; index++)
            {
                // A kept controller is set up for its index before its own Refresh, so that
                // Refresh sees the new setup.
                if(index < _controllers.Count)
                {
                    _delegate.ConfigurePoolableViewController(_controllers[index], index);
                    _controllers[index].Refresh();
                }
                else
                {
                    // A new one is set up and listed before Present, so it appears with its
                    // index's setup.
                    T controller = _delegate.MakePoolableViewController(index);
                    _delegate.ConfigurePoolableViewController(controller, index);
                    _controllers.Add(controller);
                    controller.Present();
                }
            }

            // Extras leave from the end, highest index first: with 5 kept and a count of 3, index
            // 4 then 3 is dismissed.
            while(_controllers.Count > count)
            {
                T controller = _controllers[_controllers.Count - 1];
                _controllers.RemoveAt(_controllers.Count - 1);
                controller.Dismiss();
            }
        }

        /// <summary>
        /// Dismisses every controller.
        /// </summary>
        public void Clear()
        {
            foreach(T controller in _controllers)
            {
                controller.Dismiss();
            }
            // Emptied only after the loop, since changing a List inside foreach throws.
            _controllers.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _controllers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
