using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Lifts a view over the others while a stack of requests is not empty, and puts it back where
    /// it was when the requests are gone. Each request keeps the place the view had when it was
    /// pushed. A push lifts the view into the main view manager, on top of its views; removing the
    /// top request puts the view back at that request's place. The view moves only on
    /// RefreshInHierarchy, so the caller picks the moment.
    /// </summary>
    public class ViewReparentStackBehaviour : MonoBehaviour
    {
        private class ParentData
        {
            public Transform parent;
            public int siblingIndex;
        }

        private readonly List<ParentData> _parentData = new List<ParentData>();
        private ParentData _pendingReturn;

        /// <summary>
        /// Records the view's place, or the place it is still to return to.
        /// </summary>
        public void PushParentData()
        {
            ParentData place = _pendingReturn ?? new ParentData { parent = transform.parent, siblingIndex = transform.GetSiblingIndex() };
            _pendingReturn = null;
            _parentData.Add(place);
        }

        /// <summary>
        /// Drops the request at that index of the stack. A request under others hands its place on
        /// to the one above it, which was pushed while the view was already lifted.
        /// </summary>
        public void RemoveParentData(int index)
        {
            if (index < 0 || index >= _parentData.Count)
            {
                return;
            }

            ParentData place = _parentData[index];
            _parentData.RemoveAt(index);
            if (index < _parentData.Count)
            {
                _parentData[index] = place;
            }
            else
            {
                _pendingReturn = place;
            }
        }

        public void RefreshInHierarchy()
        {
            if (_pendingReturn != null)
            {
                transform.SetParent(_pendingReturn.parent, false);
                transform.SetSiblingIndex(_pendingReturn.siblingIndex);
                _pendingReturn = null;
            }
            else if (_parentData.Count > 0)
            {
                transform.SetParent(ViewManagerRegistry.MainViewManager.transform, false);
                transform.SetAsLastSibling();
            }
        }
    }
}
