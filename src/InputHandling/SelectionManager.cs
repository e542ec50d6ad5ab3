using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.InputHandling
{
    /// <summary>
    /// Holds the one selected board object. Selecting an object deselects the one before (if it is
    /// another); selecting the selected object again tells the subscribers again. Subscribers check
    /// IsSelected for their own object.
    /// </summary>
    public class SelectionManager : Singleton<SelectionManager>
    {
        private readonly List<ISelectionSubscriber> _subscribers = new List<ISelectionSubscriber>();
        private GameObject _selected;

        public void AddSubscriber(ISelectionSubscriber subscriber)
        {
            if (!_subscribers.Contains(subscriber))
            {
                _subscribers.Add(subscriber);
            }
        }

        public void RemoveSubscriber(ISelectionSubscriber subscriber)
        {
            _subscribers.Remove(subscriber);
        }

        public bool IsSelected(GameObject obj)
        {
            return obj != null && _selected == obj;
        }

        public void SelectObject(GameObject obj)
        {
            if (_selected != null && _selected != obj)
            {
                Deselect();
            }
            _selected = obj;
            foreach (ISelectionSubscriber subscriber in ActiveSubscribers())
            {
                subscriber.OnManagedSelection();
            }
        }

        public void Deselect()
        {
            if (_selected == null)
            {
                return;
            }
            _selected = null;
            foreach (ISelectionSubscriber subscriber in ActiveSubscribers())
            {
                subscriber.OnManagedDeselection();
            }
        }

        /// <summary>A copy, since subscribers may add or remove themselves when told.</summary>
        private List<ISelectionSubscriber> ActiveSubscribers()
        {
            return _subscribers.FindAll(s => s.IsActive());
        }
    }
}
