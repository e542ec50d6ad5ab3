/*
 * Draws one shop item cell from the ShopItemViewConfig the controller prepares. Configure sets the
 * name, the thumbnail, the new and sale tags and the featured look. It then picks one state:
 * locked, or unlocked with a price plus one of storage, limited-time countdown, expired or normal.
 * Each state helper sets the storage, timer and expired containers together, so configuring a cell
 * again does not leave an earlier state's panel showing. Toggle touches are reported to the
 * collection view, and when they turn the toggle on, also to the controller.
 */
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Game;
using UnityEngine;
using UnityEngine.UI;
using ToggleExtensions = Belsavel.UI.ToggleExtensions;

namespace Belsavel.Game {
  public class ShopItemViewConfig {
    public ShopItemCollectionViewController controller;

    public bool newBadgeVisible;
    public bool featuredBadgeVisible;
    public bool saleTagVisible;

    public int  storageAmount;

    public long limitedTimeRemainingTime;
    /// <summary>
    /// Optional; when it is null, the limited-time icon keeps whatever sprite it already has.
    /// </summary>
    public string limitedTimeIcon;

    public bool isUnlocked;
    public string unlockedCost;
    public string unlockedIcon;

    public AppItemMessage itemMessage;
  }

  public class ShopItemView : MonoBehaviour,
                              IConfigurable < ShopItemViewConfig >,
                              ICollectionViewElement,
                              ISelectableElement {
    [SerializeField] private Image                  _normalBackgrImage;
    [SerializeField] private Image                  _selectedBackgrImage;
    [SerializeField] private Image                  _shopItemImage;
    [SerializeField] private FontController        _shopItemName;

    [SerializeField] private GameObject _priceContainer;
    [SerializeField] private Image _priceIcon;
    [SerializeField] private FontController _priceLabel;
    
    [SerializeField] private GameObject _storageContainer;
    [SerializeField] private FontController _storageQtyLabel;

    [SerializeField] private Image _newTagImage;
    [SerializeField] private Image _saleTagImage;

    [SerializeField] private GameObject _featuredBadgeObject;
    
    [SerializeField] private GameObject _lockedContainer;

    [SerializeField] private FontController _lockedLevelLabel;

    [SerializeField] private GameObject _limitedTimeContainer;
    [SerializeField] private CountdownLabel _limitedTimerLabel;
    [SerializeField] private Image _limitedTimeIcon;

    [SerializeField] private Toggle                 _toggle;

    [SerializeField] private GameObject             _expiredContainer;

    private ShopItemCollectionViewController        _controller;
    private bool                                    _selected;
    /// <summary>
    /// A single SpriteState whose pressedSprite is changed on each configure. Because SpriteState
    /// is a struct and is copied on assignment, it has to be assigned to the toggle again after
    /// every change.
    /// </summary>
    private SpriteState _spriteState = new SpriteState();

    public bool Selected {
      get {
        return _selected;
      }
      set {
        // Only syncs the toggle. The background look is set by the featured flag in Configure, not
        // by selection.
        _selected = value;
        _toggle.SetIsOn(_selected);
      }
    }

    public ElementSelectionCallback OnElementSelected { get; set; }

    public int Index { get; set; }

    public void Configure(ShopItemViewConfig config) {
      _controller = config.controller;
      var itemMessage = config.itemMessage;

      if (itemMessage != null) {
        _shopItemName.text = itemMessage.BaseItem.name;
        _shopItemImage.AsyncLoadSprite(itemMessage.CellBoardItem.thumbnail);

        _newTagImage.gameObject.SetActive(config.newBadgeVisible);
        _saleTagImage.gameObject.SetActive(config.saleTagVisible);
        
        SetupFeaturedShopItem(config.featuredBadgeVisible);

        if (config.isUnlocked) {
          ConfigureUnlockedState(config.unlockedCost, config.unlockedIcon);
          
          // Storage takes precedence over the timer: an item with any stored copies shows the
          // stored count even if it is a limited-time item.
          if (config.storageAmount > 0) {
            ConfigureStorageState(config.storageAmount);
          } else if (itemMessage.IsLimitedTimeItem) {
            // A remaining time of 0 or less, including a past end time, shows the expired state
            // and disables the toggle.
            if (config.limitedTimeRemainingTime > 0) {
              ConfigureLimitedTimeState(config.limitedTimeRemainingTime, config.limitedTimeIcon);
            } else {
              ConfigureExpiredState();
            }
          } else {
            ConfigureNormalState();
          }
        } else {
          // The locked state covers both level-locked and maxed items, and in both cases the label
          // uses NextLevelForLimitChange.
          ConfigureLockedState(itemMessage.NextLevelForLimitChange());
        }

      } else {
        // Without an item, only the name is cleared and the toggle disabled; every other panel
        // keeps whatever state it had.
        _shopItemName.text = string.Empty;
        _toggle.interactable = false;
      }
    }
    
    /// <summary>
    /// Featured cells show the selected background as their resting look and use the normal
    /// background sprite when pressed, which is the reverse of regular cells. The toggle's target
    /// graphic follows whichever background is visible.
    /// </summary>
    private void SetupFeaturedShopItem(bool featuring) {
      _featuredBadgeObject.SetActive(featuring);

      _selectedBackgrImage.gameObject.SetActive(featuring);
      _normalBackgrImage.gameObject.SetActive(!featuring);
      if (featuring) {
        _spriteState.pressedSprite = _normalBackgrImage.sprite;
        _toggle.targetGraphic = _selectedBackgrImage;
      } else {
        _spriteState.pressedSprite = _selectedBackgrImage.sprite;
        _toggle.targetGraphic = _normalBackgrImage;
      }
      _toggle.spriteState = _spriteState;
    }

    public void CleanUp() {
    }

    public void OnItemSelected(bool enabled) {
      // Ignores toggle changes that did not come from a touch, so setting Selected from code does
      // not re-enter these callbacks.
      if (_toggle.WasTouched() == false) {
        return;
      }

      if (OnElementSelected != null) {
        OnElementSelected(this, enabled);
      }

      // Only a change to on reaches the controller, so a touch that turns the toggle off does not
      // call CellTapped.
      if (_toggle.isOn) {
        _controller.CellTapped(Index);
      }
    }

    private void ConfigureStorageState(int storageAmount) {
      _storageContainer.SetActive(true);
      _limitedTimeContainer.SetActive(false);
      _expiredContainer.SetActive(false);
      _toggle.interactable = true;

      _storageQtyLabel.text = AppStrings.Instance.StringForKey("SHOP:ITEM_QUANTITY_STORED", storageAmount);
    }

    private void ConfigureLimitedTimeState(long timeLeft, string iconImage = null) {
      _storageContainer.SetActive(false);
      _limitedTimeContainer.SetActive(true);
      _expiredContainer.SetActive(false);
      _toggle.interactable = true;
      // ConfigureExpiredState is handed to the countdown as a callback, which lets the countdown
      // switch the cell to its expired state without a reload.
      _limitedTimerLabel.SetupCountdown(timeLeft, TimeUtils.FormatTwoDigitDHMSString, null, ConfigureExpiredState);
      if(iconImage != null) {
        _limitedTimeIcon.AsyncLoadSprite(iconImage);
      }
    }

    private void ConfigureExpiredState() {
      _storageContainer.SetActive(false);
      _limitedTimeContainer.SetActive(false);
      _expiredContainer.SetActive(true);
      // Expired is the only unlocked state that makes the cell non-interactive.
      _toggle.interactable = false;
    }

    private void ConfigureNormalState() {
      _storageContainer.SetActive(false);
      _limitedTimeContainer.SetActive(false);
      _expiredContainer.SetActive(false);
      _toggle.interactable = true;
    }

    private void ConfigureUnlockedState(string currencyCost, string currencyIcon) {
      // Paired with ConfigureLockedState, so exactly one of the lock container and the price
      // container is active.
      _lockedContainer.gameObject.SetActive(false);
      _priceContainer.gameObject.SetActive(true);

      _priceLabel.text = currencyCost;
      _priceIcon.AsyncLoadSprite(currencyIcon);
    }

    private void ConfigureLockedState(int nextLevel) {
      _lockedContainer.gameObject.SetActive(true);
      _priceContainer.gameObject.SetActive(false);

      // Int32.MaxValue means there is no further limit change, so the max-level text is shown
      // instead of a level number.
      if (nextLevel == System.Int32.MaxValue) {
        _lockedLevelLabel.text = AppSharedStrings.ItemLockedMaxLevelString;
      } else {
        _lockedLevelLabel.text = string.Format(AppSharedStrings.ItemLockedLevelString, nextLevel);
      }

      _storageContainer.SetActive(false);
      _limitedTimeContainer.SetActive(false);
      _expiredContainer.SetActive(false);
      // Locked cells stay tappable so that a tap can reach CellTapped, which opens the locked-item
      // dialog for exactly these items.
      _toggle.interactable = true;
    }
  }
}
