/*
 * Data provider for the order board collection. There is one element per manager slot, plus one
 * locked preview when a further unlock level exists. Every element uses the "OrderBoardCell"
 * prefab at a fixed 360x510 size, and an element's data is its own index. OnSetupElement keeps one
 * element controller per cell view in a dictionary, re-indexing and reloading it when a cell is
 * reused, and creating and presenting a new one otherwise. Animation state reported by cells is
 * forwarded to both the parent view controller and the collection view.
 */
using System;
using Belsavel.UI;
using Belsavel.Core;
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Game.OrderBoard;

namespace Belsavel.Game
{
    public class OrderBoardCollectionViewController :
        ICollectionElementDataProvider<int>,
        ICollectionElementCallbackSubscriber,
        ICollectionViewDataProvider
    {
        OrderBoardCollectionView _collectionView;
        OrderBoardViewController _parentViewController;
        Dictionary<OrderBoardCollectionElementView, OrderBoardCollectionElementViewController> _itemViewControllers
            = new Dictionary<OrderBoardCollectionElementView, OrderBoardCollectionElementViewController>();

        public OrderBoardCollectionViewController(OrderBoardCollectionView collectionView, OrderBoardViewController parentViewController)
        {
            _collectionView = collectionView;
            _parentViewController = parentViewController;
        }

        public static void Present(OrderBoardCollectionViewController controller)
        {
            controller.ShowView();
        }

        void ShowView()
        {
            _collectionView.Configure(this);
        }

        #region ICollectionViewDataProvider & ICollectionElementDataProvider<int>

        /// <summary>
        /// For example, 3 slots and a next unlock level of 10 give 4 elements. When
        /// GetNextUnlockLevel returns 0, the count is just 3.
        /// </summary>
        public int GetElementsCount()
        {
            // If there is a next unlock level, add one more view controller to preview the locked slot
            return OrderBoardManager.Instance.GetSlotCount() +
                (OrderSlotSchedule.Instance.GetNextUnlockLevel(UserInfo.Instance.Level) == 0 ? 0 : 1);
        }

        public String GetElementName(int index)
        {
            return "OrderBoardCell";
        }

        public String GetStandinName(int index)
        {
            return "----------";
        }

        public Size GetElementSize(int index)
        {
            // Minimum size equals preferred size, and flexible sizes are 0, so cells never
            // stretch.
            return new Size(360, 510);
        }

        public Size GetElementMinSize(int index)
        {
            return new Size(360, 510);
        }

        public int GetElementFlexibleWidth(int index)
        {
            return 0;
        }

        public int GetElementFlexibleHeight(int index)
        {
            return 0;
        }

        public void OnSetupElement(ICollectionViewElement element)
        {
            var cellView = element as OrderBoardCollectionElementView;
            int itemIndex = GetElementData(element.Index);

            // A reused cell view keeps its controller. The index is updated before ReloadData so
            // that Configure reads the new slot.
            if (_itemViewControllers.ContainsKey(cellView))
            {
                _itemViewControllers[cellView].Index = itemIndex;
                _itemViewControllers[cellView].ReloadData();
            }
            else
            {
                OrderBoardCollectionElementViewController controller =
                    new OrderBoardCollectionElementViewController(cellView, itemIndex, this, _parentViewController);
                OrderBoardCollectionElementViewController.Present(controller);
                _itemViewControllers[cellView] = controller;
            }
        }

        /// <summary>
        /// Empty, so controllers stay in the dictionary and are reused when the same view is set up
        /// again.
        /// </summary>
        public void OnCleanupElement(ICollectionViewElement element)
        {
        }

        #endregion

        public void OnElementAnimationStateChanged(bool isAnimating)
        {
            _parentViewController.OnElementAnimationStateChanged(isAnimating);
            _collectionView.OnElementAnimationStateChanged(isAnimating);
        }

        /// <summary>
        /// Identity mapping: element position equals slot index.
        /// </summary>
        public int GetElementData(int index)
        {
            return index;
        }
    }
}
