/*
 * Fills the locked-item dialog with the item's name and thumbnail and says why the item cannot be
 * bought. If the player's level is below the item's minimum, the text names that level. Otherwise,
 * if the item has reached its placement limit, the text names the next level at which the limit
 * changes, or shows a max-level message when there is none. The close button calls back into the
 * controller.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game {
  public class ShopItemLockedViewConfig {
    public ShopItemLockedViewController controller;
    public AppItemMessage itemMessage;
  }

  public class ShopItemLockedView : MonoBehaviour, IConfigurable < ShopItemLockedViewConfig > {
    [SerializeField] private FontController _itemNameHeader;

    [SerializeField] private FontController _itemDescription;
    [SerializeField] private FontController _unlockLevel;

    [SerializeField] private Image _lockedItemImage;

    private ShopItemLockedViewController _controller;

    public void Configure(ShopItemLockedViewConfig config) {
      _controller = config.controller;

      AppItemMessage itemMessage = config.itemMessage;

      // A null item leaves every label unchanged, but the controller is still stored so that
      // closing still works.
      if (itemMessage != null) {
        _itemNameHeader.text = itemMessage.BaseItem.name;
        _lockedItemImage.AsyncLoadSprite(itemMessage.CellBoardItem.thumbnail);

        // This check comes before the placement limit, so a level-locked item always shows the
        // level message.
        if (itemMessage.MinLevel > UserInfo.Instance.Level) {
          _itemDescription.text = string.Format(AppSharedStrings.ItemLockedMessageFormat, itemMessage.BaseItem.name, itemMessage.MinLevel);
          _unlockLevel.text = string.Format(AppSharedStrings.ItemLockedLevelString, itemMessage.MinLevel);
        } else if (itemMessage.PlacedMaxNumberForLevel()) {
          int nextLevelForLimitChange = itemMessage.NextLevelForLimitChange();
          // NextLevelForLimitChange returning Int32.MaxValue is taken to mean there is no further
          // level, so the max message is used instead.
          if (nextLevelForLimitChange < System.Int32.MaxValue) {
            _itemDescription.text = string.Format(AppSharedStrings.ItemLimitMessageFormat, itemMessage.BaseItem.name, nextLevelForLimitChange);
            _unlockLevel.text = string.Format(AppSharedStrings.ItemLockedLevelString, nextLevelForLimitChange);

          } else {
            _itemDescription.text = string.Format(AppSharedStrings.ItemMaxMessageFormat, itemMessage.BaseItem.name);
            _unlockLevel.text = AppSharedStrings.ItemLockedMaxLevelString;
          }
        }
      }
    }

    public void OnClosePressed() {
      _controller.CloseDialog();
    }
  }
}
