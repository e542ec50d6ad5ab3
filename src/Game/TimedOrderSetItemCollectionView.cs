/*
 * Grid view for the timed order list: Configure finds the ICollectionView on the same object,
 * makes the controller its data provider and element callback receiver, and reloads it.
 */
using Belsavel.Core;
using Belsavel.Core.UI;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
	public class TimedOrderSetItemCollectionView : MonoBehaviour, IConfigurable<TimedOrderSetItemCollectionViewController>
	{
        [SerializeField]
        private GridLayoutGroup _layout;

        private ICollectionView _collectionView;
        public GridLayoutGroup Layout { get { return _layout; } }


       	public void Configure(TimedOrderSetItemCollectionViewController controller)
       	{
            _collectionView = GetComponent<ICollectionView>();
            _collectionView.ElementCallbackSubscriber = controller;
            _collectionView.DataProvider = controller;
            _collectionView.ReloadData();
       	}

        /// <summary>
        /// Must follow Configure, since the collection view is found there.
        /// </summary>
        public void ReloadIndex(int index)
        {
            _collectionView.ReloadIndex(index);
        }
    }
}
