/*
 * Connects the sibling CollectionView to a ShopItemCollectionViewController as its data provider
 * and element callback subscriber, with single selection that cannot be cleared. Awake caches the
 * component, so it must run before Configure. No starting selection is set here. After each layout
 * the view moves to the controller's initial item index. ReloadIndex lets the controller redraw
 * one cell without reloading the whole list.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
namespace Belsavel.Game {
  public class ShopItemCollectionView : MonoBehaviour,
                                        IConfigurable < ShopItemCollectionViewController >,
                                        ICollectionViewCallbackSubscriber {
    private CollectionView _collectionView;
    private ShopItemCollectionViewController _controller;

    private void Awake() {
      _collectionView = gameObject.GetRequiredComponent<CollectionView>();
    }

    public void Configure(ShopItemCollectionViewController controller) {
      _controller = controller;
      _collectionView.ElementCallbackSubscriber = _controller;
      _collectionView.DataProvider              = _controller;
      _collectionView.ElementSelector.AllowDeselection = false;
      _collectionView.ElementSelector.AllowMultiselection = false;

      _collectionView.ReloadData();
    }

    public void OnCollectionLayoutComplete(ICollectionView collectionView) {
      _collectionView.SpatialHandler.MoveToIndex(_controller.InitialItemIndex);
    }

    public void ReloadIndex(int index) {
      _collectionView.ReloadIndex(index);
    }
  }
}
