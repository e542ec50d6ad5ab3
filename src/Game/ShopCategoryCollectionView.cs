/*
 * Connects the CollectionView component on the same GameObject to a
 * ShopCategoryCollectionViewController, which acts as both its data provider and its element
 * callback subscriber. Awake caches that component, so it must run before Configure uses it.
 * Configure sets single selection that cannot be cleared and starts it at the controller's
 * selected category. After each layout completes, the view moves to that same index.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
namespace Belsavel.Game {
  public class ShopCategoryCollectionView : MonoBehaviour,
                                    IConfigurable <ShopCategoryCollectionViewController>,
                                    ICollectionViewCallbackSubscriber {
    private CollectionView _collectionView;
    private ShopCategoryCollectionViewController _controller;

    private void Awake() {
      _collectionView = gameObject.GetRequiredComponent<CollectionView>();
    }

    public void Configure(ShopCategoryCollectionViewController controller) {
      _controller = controller;
      _collectionView.ElementCallbackSubscriber = _controller;
      _collectionView.DataProvider = _controller;
      _collectionView.ElementSelector.AllowDeselection = false;
      _collectionView.ElementSelector.AllowMultiselection = false;
      _collectionView.ElementSelector.SelectedIndex = _controller.SelectedCategoryIndex;
      _collectionView.ReloadData();
    }

    public void OnCollectionLayoutComplete(ICollectionView collectionView) {
      _collectionView.SpatialHandler.MoveToIndex(_controller.SelectedCategoryIndex, 0f, 0f, false);
    }
  }
}
