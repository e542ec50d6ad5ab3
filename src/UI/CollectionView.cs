/*
 * Builds and keeps one element view per index of the data provider. ReloadData asks for the count,
 * sets up each index in ascending order and then trims views past that count from the end. Last,
 * it tells every ICollectionViewCallbackSubscriber on this object. A slot keeps its view when the
 * provider names the same prefab as before; otherwise the old view is cleaned up and destroyed,
 * and a new one is loaded through AssetManager. Selection and scrolling go to a
 * CollectionElementSelector and a CollectionSpatialHandler, made on first use, which read the
 * views back through SelectableElementAt and ElementCount.
 */
using System.Collections.Generic;
using Belsavel.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
    /// <summary>
    /// Shows one element view per index of its data provider, made from the prefab that the
    /// provider names for that index, under the ScrollRect's content (or under this object). The
    /// element callback subscriber sets each view up. A reload reuses the views of the same prefab
    /// and removes those past the new count.
    /// </summary>
    public class CollectionView : MonoBehaviour, ICollectionView
    {
        private const string kPrefabExtension = ".prefab";

        private ICollectionViewDataProvider _dataProvider;
        private ICollectionElementCallbackSubscriber _elementCallbackSubscriber;
        private CollectionElementSelector _elementSelector;
        private CollectionSpatialHandler _spatialHandler;

        /// <summary>
        /// Parallel to _elementNames: both lists grow and shrink together, one slot per index. A
        /// slot holds null when its prefab could not be made, but its name is still recorded.
        /// </summary>
        private readonly List<ICollectionViewElement> _elements = new List<ICollectionViewElement>();
        private readonly List<string> _elementNames = new List<string>();

        public ICollectionElementCallbackSubscriber ElementCallbackSubscriber
        {
            set
            {
                _elementCallbackSubscriber = value;
            }
        }

        public ICollectionViewDataProvider DataProvider
        {
            set
            {
                _dataProvider = value;
            }
        }

        public CollectionElementSelector ElementSelector
        {
            get
            {
                if(_elementSelector == null)
                {
                    // The selector gets a lookup rather than a copy of the list, so it reads the
                    // current views after each reload.
                    _elementSelector = new CollectionElementSelector(SelectableElementAt);
                }
                return _elementSelector;
            }
        }

        public CollectionSpatialHandler SpatialHandler
        {
            get
            {
                if(_spatialHandler == null)
                {
                    _spatialHandler = new CollectionSpatialHandler(this);
                }
                return _spatialHandler;
            }
        }

        /// <summary>
        /// Counts slots, including null ones whose prefab failed, so after a reload it equals the
        /// provider's count. It is 0 before the first reload.
        /// </summary>
        public int ElementCount
        {
            get
            {
                return _elements.Count;
            }
        }

        private Transform Content
        {
            get
            {
                ScrollRect scrollRect = GetComponent<ScrollRect>();
                // Without a ScrollRect, or with one that has no content, views go directly under
                // this object.
                return scrollRect != null && scrollRect.content != null ? scrollRect.content : transform;
            }
        }

        public void ReloadData()
        {
            // A missing provider counts as zero elements, so a reload then removes every view.
            int count = _dataProvider == null ? 0 : _dataProvider.GetElementsCount();
            for(int index = 0; index < count; index++)
            {
                SetupElementAt(index);
            }

            // Walks down from the end so that RemoveAt never shifts an index still to be visited.
            // For example, with 5 views and a count of 3, it removes 4 and then 3.
            for(int index = _elements.Count - 1; index >= count; index--)
            {
                RemoveElementAt(index);
            }

            // Runs after the trim, so subscribers see the final set of views.
            foreach(ICollectionViewCallbackSubscriber subscriber in GetComponents<ICollectionViewCallbackSubscriber>())
            {
                subscriber.OnCollectionLayoutComplete(this);
            }
        }

        /// <summary>
        /// Sets up again the element at index, if it is shown.
        /// </summary>
        public void ReloadIndex(int index)
        {
            // Only an existing slot is set up again; an index past the shown views adds nothing.
            if(_dataProvider != null && index >= 0 && index < _elements.Count)
            {
                SetupElementAt(index);
            }
        }

        private void SetupElementAt(int index)
        {
            string elementName = _dataProvider.GetElementName(index);
            ICollectionViewElement element = index < _elements.Count ? _elements[index] : null;
            // Reuse needs both a live view and the same prefab name. The old data is cleaned up
            // first, so the subscriber can release it before OnSetupElement gives new data.
            if(IsAlive(element) && _elementNames[index] == elementName)
            {
                CleanupElement(element);
            }
            else
            {
                // A view of another prefab is replaced in its slot.
                DestroyElement(element);
                element = CreateElement(elementName);
                // Slots are filled in ascending order from 0, so a new index is always the next
                // one to append.
                if(index < _elements.Count)
                {
                    _elements[index] = element;
                    _elementNames[index] = elementName;
                }
                else
                {
                    _elements.Add(element);
                    _elementNames.Add(elementName);
                }
            }

            // A null slot stays in the lists; the next reload of that index tries to create it
            // again.
            if(IsAlive(element) == false)
            {
                return;
            }

            var view = (Component)element;
            // Sibling order follows data order, which is the order a layout group places the views
            // in.
            view.transform.SetSiblingIndex(index);
            // Named by its index, so that each element can be found by name (the host's press).
            view.name = elementName + "_" + index;
            SetElementSize(view.gameObject, index);

            element.Index = index;
            if(_elementCallbackSubscriber != null)
            {
                _elementCallbackSubscriber.OnSetupElement(element);
            }

            // After the setup, so that the view shows its selection with its new data.
            var selectable = element as ISelectableElement;
            if(selectable != null)
            {
                ElementSelector.SetupElement(selectable, index);
            }
        }

        private ICollectionViewElement CreateElement(string elementName)
        {
            // The provider's name plus ".prefab" is the asset path that gets loaded.
            GameObject prefab = AssetManager.Instance.LoadAsset(elementName + kPrefabExtension, false).Asset<GameObject>();
            // The result is null when the prefab is missing or has no ICollectionViewElement
            // component.
            ICollectionViewElement element = prefab != null ? Instantiate(prefab, Content, false).GetComponent<ICollectionViewElement>() : null;
            if(element == null)
            {
                Debug.LogError(name + ": no collection element prefab " + elementName);
            }
            return element;
        }

        /// <summary>
        /// The provider's sizes are what a layout group gives the element.
        /// </summary>
        private void SetElementSize(GameObject view, int index)
        {
            Size size = _dataProvider.GetElementSize(index);
            Size minSize = _dataProvider.GetElementMinSize(index);
            LayoutElement layoutElement = view.GetOrAddComponent<LayoutElement>();
            layoutElement.preferredWidth = size.width;
            layoutElement.preferredHeight = size.height;
            layoutElement.minWidth = minSize.width;
            layoutElement.minHeight = minSize.height;
            layoutElement.flexibleWidth = _dataProvider.GetElementFlexibleWidth(index);
            layoutElement.flexibleHeight = _dataProvider.GetElementFlexibleHeight(index);

            var rectTransform = view.transform as RectTransform;
            if(rectTransform != null)
            {
                // sizeDelta also gets the preferred size; when the anchors are together, that is
                // the rect's width and height.
                rectTransform.sizeDelta = new Vector2(size.width, size.height);
            }
        }

        private void RemoveElementAt(int index)
        {
            ICollectionViewElement element = _elements[index];
            // The view leaves both lists before it is destroyed, so no lookup can return it
            // afterwards.
            _elements.RemoveAt(index);
            _elementNames.RemoveAt(index);
            DestroyElement(element);
        }

        private void DestroyElement(ICollectionViewElement element)
        {
            if(IsAlive(element))
            {
                CleanupElement(element);
                Destroy(((Component)element).gameObject);
            }
        }

        private static bool IsAlive(ICollectionViewElement element)
        {
            // The Component cast and Unity's null comparison treat a null reference, a
            // non-Component element and a destroyed view all as not alive.
            var view = element as Component;
            return view != null;
        }

        private void CleanupElement(ICollectionViewElement element)
        {
            if(_elementCallbackSubscriber != null)
            {
                _elementCallbackSubscriber.OnCleanupElement(element);
            }
        }

        private ISelectableElement SelectableElementAt(int index)
        {
            // Returns null for an index out of range or an element that cannot be selected.
            return index >= 0 && index < _elements.Count ? _elements[index] as ISelectableElement : null;
        }
    }
}
