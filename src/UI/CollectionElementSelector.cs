using System;
using System.Collections.Generic;

namespace Belsavel.UI
{
    /// <summary>
    /// Keeps which elements of a collection view are selected, and the Selected state of their
    /// views. It hears the selectable elements through their OnElementSelected callback.
    /// </summary>
    public class CollectionElementSelector
    {
        private readonly List<int> _selectedIndices = new List<int>();
        private readonly Func<int, ISelectableElement> _elementAtIndex;

        public CollectionElementSelector(Func<int, ISelectableElement> elementAtIndex)
        {
            _elementAtIndex = elementAtIndex;
            AllowDeselection = true;
        }

        /// <summary>
        /// False keeps a selected element selected when the player deselects it.
        /// </summary>
        public bool AllowDeselection { get; set; }

        /// <summary>
        /// False deselects the other elements when one is selected.
        /// </summary>
        public bool AllowMultiselection { get; set; }

        /// <summary>
        /// The first selected index, or -1. Setting it selects that index alone (-1 selects none).
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndices.Count > 0 ? _selectedIndices[0] : -1;
            }
            set
            {
                foreach(int index in _selectedIndices.ToArray())
                {
                    SetSelected(index, false);
                }

                if(value >= 0)
                {
                    SetSelected(value, true);
                }
            }
        }

        /// <summary>
        /// Called by the collection view each time it sets up a selectable element at index.
        /// </summary>
        public void SetupElement(ISelectableElement element, int index)
        {
            element.OnElementSelected = HandleElementSelected;
            element.Selected = _selectedIndices.Contains(index);
        }

        private void HandleElementSelected(ISelectableElement element, bool selected)
        {
            int index = ((ICollectionViewElement)element).Index;
            if(selected)
            {
                if(AllowMultiselection == false)
                {
                    foreach(int other in _selectedIndices.ToArray())
                    {
                        if(other != index)
                        {
                            SetSelected(other, false);
                        }
                    }
                }

                SetSelected(index, true);
            }
            else
            {
                // Without deselection the element is put back on.
                SetSelected(index, AllowDeselection == false && _selectedIndices.Contains(index));
            }
        }

        private void SetSelected(int index, bool selected)
        {
            _selectedIndices.Remove(index);
            if(selected)
            {
                _selectedIndices.Add(index);
            }

            ISelectableElement element = _elementAtIndex(index);
            if(element != null && element.Selected != selected)
            {
                element.Selected = selected;
            }
        }
    }
}
