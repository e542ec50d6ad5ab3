/*
 * Adapts a collection view component on the same GameObject for the order board. Configure makes
 * the controller both the data provider and the element callback subscriber, turns off deselection
 * and multi-selection, and reloads. Animation state from cells enables or disables the scroll
 * rect.
 */
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Game.OrderBoard;

namespace Belsavel.Game
{
    public class OrderBoardCollectionView : MonoBehaviour,
        IConfigurable<OrderBoardCollectionViewController>
    {
        [SerializeField]
        ICollectionView _collectionView;
        [SerializeField]
        ScrollRect _scrollRect;

        void Awake()
        {
            // Replaces the serialized value with the component found on this GameObject.
            _collectionView = gameObject.GetComponent<ICollectionView>();
        }

        public void Configure(OrderBoardCollectionViewController controller)
        {
            _collectionView.ElementCallbackSubscriber = controller;
            _collectionView.DataProvider = controller;

            _collectionView.ElementSelector.AllowDeselection = false;
            _collectionView.ElementSelector.AllowMultiselection = false;

            _collectionView.ReloadData();
        }

        public void OnElementAnimationStateChanged(bool isAnimating)
        {
            // Disables scrolling on true and re-enables it on false; the most recent call wins.
            _scrollRect.enabled = !isAnimating;
        }
    }
}
