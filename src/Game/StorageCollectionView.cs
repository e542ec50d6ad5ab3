/*
 * Binds the collection view found on the same GameObject to a StorageCollectionViewController.
 * That controller acts as both its data provider and its element callback subscriber, and the grid
 * reloads each time Configure runs.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.JalneLio;
using Belsavel.Core;
using Belsavel.Safety;
using Belsavel.UI;
using Belsavel.InputHandling;
using Belsavel.CellBoard;
using Belsavel.Actions;
using Belsavel.UI.Animation;

namespace Belsavel.Game {
	public class StorageCollectionView : MonoBehaviour, IConfigurable<StorageCollectionViewController> {
		ICollectionView _collectionView;

		[SerializeField]
		GridLayoutGroup _layout;
		
		public GridLayoutGroup Layout {
			get {
				return _layout;
			}
		}

		/// <summary>
		/// The view is cached here, so Configure must not run before Awake or _collectionView is
		/// still null.
		/// </summary>
		void Awake() {
			_collectionView = this.gameObject.GetComponent<ICollectionView>();
		}

		public void Configure(StorageCollectionViewController controller) {
			_collectionView.ElementCallbackSubscriber = controller;
			_collectionView.DataProvider = controller;
			_collectionView.ReloadData();
		}

	}
}
