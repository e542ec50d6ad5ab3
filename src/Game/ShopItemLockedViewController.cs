/*
 * Creates and shows the locked-item dialog for one item. Present only calls ShowView. Inside the
 * Create callback, the controller stores the dialog's ShopItemLockedView, configures it with
 * itself and the item, adds Android back-button handling and then shows the dialog. CloseDialog
 * depends on that callback having run first, because _lockedView is set only there.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game {
  public class ShopItemLockedViewController {
    private ShopItemLockedView _lockedView;
    private AppItemMessage _itemMessage;

    public ShopItemLockedViewController(AppItemMessage itemMessage) {
      _itemMessage = itemMessage;
    }

    public static void Present(ShopItemLockedViewController controller) {
      controller.ShowView();
    }

    private void ShowView() {
      ViewManagerRegistry.MainViewManager.Create<Dialog>("ShopItemLockedDialog", delegate (Dialog dialog) {
        _lockedView = dialog.GetComponent<ShopItemLockedView>();
        _lockedView.Configure(new ShopItemLockedViewConfig {
          controller = this,
          itemMessage = _itemMessage
        });

        // Support Android back button
        dialog.gameObject.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
        dialog.Show();
      });
    }

    public void CloseDialog() {
      _lockedView.GetComponent<Dialog>().Hide();
    }
  }
}
