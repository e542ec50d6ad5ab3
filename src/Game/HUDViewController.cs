using System;
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Currency;
using Belsavel.Social;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The HUD's figures and button actions. Present makes the HUD view ("HUDView") in the main
    /// view manager. The view is refreshed whenever a balance, the level, the experience or other
    /// game data change, and its animator state is replayed whenever the HUD stack or the quest
    /// status change; that state is the top of the HUD stack, Idle when the stack is empty. The
    /// subscriptions end with the view.
    /// </summary>
    public class HUDViewController
    {
        private const string kHUDViewPrefabName = "HUDView";

        private static readonly FeaturedButtonManager _featuredButtonManager = new FeaturedButtonManager();

        private HUDView _view;
        private List<GameObject> _hudAttachedViews = new List<GameObject>();
        private int _unviewedUnlockedItems = -1;
        private bool _isSubscribed;

        /// <summary>
        /// onLoaded runs once the view has loaded and shows the controller's figures.
        /// </summary>
        public static void Present(HUDViewController controller, Action onLoaded)
        {
            ViewManagerRegistry.MainViewManager.Create<HUDView>(kHUDViewPrefabName, (view) =>
            {
                controller._view = view;
                view.Configure(controller);
                controller.Subscribe();
                view.RefreshAnimationState();
                if (onLoaded != null)
                {
                    onLoaded();
                }
            });
        }

        public static void Hide()
        {
            HUDStack.Instance.Push(HUDStack.State.Hidden);
        }

        public static void Unhide()
        {
            HUDStack.Instance.Remove(HUDStack.State.Hidden);
        }

        /// <summary>
        /// The figures that take a search over the game data are read again on their next use.
        /// </summary>
        public void SetDirty()
        {
            _unviewedUnlockedItems = -1;
        }

        public string CurrentState
        {
            get { return (HUDStack.Instance.CurrentState ?? HUDStack.State.Idle).ToString(); }
        }

        #region Figures
        public int CashAmount
        {
            get { return CurrencyManager.Instance.GetBalance(CurrencyType.Coins); }
        }

        public int FavorAmount
        {
            get { return CurrencyManager.Instance.GetBalance(CurrencyType.Gems); }
        }

        /// <summary>
        /// The player holds one extra currency, the third food list; the first two slots stay 0.
        /// </summary>
        public int ExtraCurrency1Amount
        {
            get { return 0; }
        }

        public int ExtraCurrency2Amount
        {
            get { return 0; }
        }

        public int ExtraCurrency3Amount
        {
            get { return CurrencyManager.Instance.GetBalance(CurrencyType.Foodlist3); }
        }

        public int Level
        {
            get { return UserInfo.Instance.Level; }
        }

        public int Experience
        {
            get { return UserInfo.Instance.Experience; }
        }

        public float ExperienceProgress
        {
            get { return LevelScheduleManager.Instance.ExperienceProgress(Level, Experience); }
        }

        /// <summary>
        /// The social points the player holds, out of the most the points item allows.
        /// </summary>
        public int SocialAmount
        {
            get { return BoardStorageManager.Instance.GetNumberInStorage(AppConstants.Instance.SocialPointsItemId); }
        }

        public int SocialMax
        {
            get
            {
                AppItemMessage item = AppItemList.Instance.LoadById(AppConstants.Instance.SocialPointsItemId);
                return item == null ? 0 : item.CellBoardItem.maxAllowed;
            }
        }

        /// <summary>
        /// A store product is on sale while the value pack's product stands in the store beside
        /// the old product whose price it cuts.
        /// </summary>
        public bool HasProductOnSale
        {
            get { return HasValuePack && ValuePackManager.Instance.ValuePack.OldStoreProduct != null; }
        }

        /// <summary>
        /// The store items that are new to the player: unlocked and not seen yet.
        /// </summary>
        public int GetUnviewedUnlockedItems()
        {
            if (_unviewedUnlockedItems < 0)
            {
                _unviewedUnlockedItems = 0;
                if (AppItemList.Instance.Data != null)
                {
                    foreach (AppItemMessage item in AppItemList.Instance.Items)
                    {
                        if (item.IsStoreItem() && item.IsNewInStore())
                        {
                            _unviewedUnlockedItems++;
                        }
                    }
                }
            }
            return _unviewedUnlockedItems;
        }
        #endregion

        #region Quest arrow
        public QuestArrowModel.QuestStatus QuestStatus
        {
            get { return QuestUIManager.Instance.ArrowModel.Status; }
        }

        public bool ShouldShowQuestArrow()
        {
            return QuestUIManager.Instance.ArrowModel.ShouldShowArrow;
        }

        public void OnArrowCompletePlaying()
        {
            QuestUIManager.Instance.ArrowModel.ArrowPlayed();
        }
        #endregion

        #region Social
        /// <summary>
        /// The connect button shows while the player is not signed in to the social network; no
        /// reward is offered for connecting.
        /// </summary>
        public bool ShouldDisplaySocialConnectedWithoutReward
        {
            get { return AppFacebookHandler.Instance.SignedInAccountId == null; }
        }

        /// <summary>
        /// The connect button with the login reward shows instead while the reward is still due.
        /// </summary>
        public bool ShouldDisplaySocialConnectedWithReward
        {
            get { return !FacebookManager.Instance.IsConnected() && FacebookManager.Instance.ShouldAwardLoginIncentive(); }
        }

        /// <summary>
        /// The message center is for signed-in players; its count is the gifts they have received.
        /// </summary>
        public bool ShouldDisplayMessageCenter
        {
            get { return AppFacebookHandler.Instance.SignedInAccountId != null; }
        }

        public int MessageCenterCount
        {
            get { return Singleton<FBGiftingModel>.Instance.ReceivedGifts().Count; }
        }

        public bool ShouldDisplayMessageCenterNotification
        {
            get { return ShouldDisplayMessageCenter && MessageCenterCount > 0; }
        }
        #endregion

        #region Events
        public bool HasValuePack
        {
            get { return ValuePackManager.Instance.HasData(); }
        }

        /// <summary>
        /// Seconds until the value pack ends; 0 or less once it has ended.
        /// </summary>
        public long ValuePackRemainingTime
        {
            get { return HasValuePack ? ValuePackManager.Instance.ValuePack.EndTime - TimeUtils.Now : 0; }
        }

        public string ValuePackIcon
        {
            get { return HasValuePack ? ValuePackManager.Instance.ValuePack.IconImage : null; }
        }

        public bool HasLimitedTimeEvent
        {
            get { return _featuredButtonManager.HasFeaturedButton; }
        }

        public long LimitedTimeEventRemainingTime
        {
            get { return _featuredButtonManager.CurrentTimeRemaining; }
        }

        public string CurrentFeaturedHUDButtonImage
        {
            get { return _featuredButtonManager.CurrentButtonImageName; }
        }

        public void CurrentFeaturedHUDButtonAction()
        {
            _featuredButtonManager.CurrentButtonAction();
        }

        /// <summary>
        /// The views attached to the HUD's own view manager (such as the timed order set's repair
        /// progress), from the bottom to the top.
        /// </summary>
        public void UpdateHUDViewManager(List<GameObject> views)
        {
            _hudAttachedViews = views;
        }

        /// <summary>
        /// The timed order set button shows while the unlocked set waits for its repair, unless a
        /// view attached to the HUD takes its place.
        /// </summary>
        public bool IsTimedOrderSetButtonActive(AppTimedOrderSetRepairBehaviour repairBehaviour)
        {
            return repairBehaviour.HasData && repairBehaviour.IsUnlocked && !repairBehaviour.HasStartedBeingBuilt && _hudAttachedViews.Count == 0;
        }
        #endregion

        #region Button actions
        public void OpenCoinShopDialog()
        {
            NotEnoughCoinsViewController.Present(new NotEnoughCoinsViewController(0), ViewPresentation.Immediate);
        }

        public void OpenGemShopDialog()
        {
            NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(0), ViewPresentation.Immediate);
        }

        /// <summary>
        /// The food list is spent at the grocers: their shop opens.
        /// </summary>
        public void OnExtraCurrencyButtonPressed()
        {
            GrocerInventoryModel grocers = GrocerInventoryManager.Instance.SharedGrocerModel;
            GrocerViewController.Present(new GrocerViewController(grocers, grocers, false), ViewPresentation.Immediate);
        }

        public void OpenSocialFriendsDialog()
        {
            new NeighborViewController().ShowAddsFriend();
        }

        public void OpenSocialDialog()
        {
            MessageCenterViewController.Present(new MessageCenterViewController(), ViewPresentation.Immediate);
        }

        public void OpenTimedOrderSetDialog(AppTimedOrderSetRepairBehaviour repairBehaviour)
        {
            TimedOrderSetRepairViewController.Present(new TimedOrderSetRepairViewController(repairBehaviour), ViewPresentation.Immediate);
        }

        public void OpenNeighborDialog()
        {
            NeighborViewController.Present(new NeighborViewController(), ViewPresentation.Immediate);
        }

        /// <summary>
        /// The settings dialog ("SettingsDialog") with its music and sound toggles (SettingsView).
        /// </summary>
        public void OpenSettingsDialog()
        {
            MessageViewController.Present(new MessageViewController(AppStrings.Instance.StringForKey("SETTINGS:TITLE"), null, "SettingsDialog"), ViewPresentation.Immediate);
        }

        public void OpenShopDialog()
        {
            ShopViewController.Present(new ShopViewController(), ViewPresentation.Immediate);
        }

        public void OpenQuestDialog()
        {
            QuestViewController.Present(new QuestViewController(-1), ViewPresentation.Immediate);
        }

        /// <summary>
        /// Asks the player to rate the game; the dialog only closes.
        /// </summary>
        public void OpenStarRatingDialog()
        {
            AppStrings strings = AppStrings.Instance;
            MessageViewController.Present(new MessageViewController(strings.StringForKey("STAR_RATING:TITLE"), strings.StringForKey("STAR_RATING:MESSAGE"), "StarRatingDialog"), ViewPresentation.Immediate);
        }

        /// <summary>
        /// Opens nothing while there is no value pack.
        /// </summary>
        public void OpenValuePackDialog()
        {
            var controller = new ValuePackViewController();
            controller.SetNoticeMessage(null);
            controller.Present(ViewPresentation.Immediate);
        }
        #endregion

        #region Refresh
        private void Subscribe()
        {
            if (_isSubscribed)
            {
                return;
            }
            _isSubscribed = true;
            CurrencyManager.OnCurrencyChanged += HandleCurrencyChanged;
            UserInfo.OnUserInfoChanged += HandleUserInfoChanged;
            GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
            ValuePackManager.ValuePackInfoChanged += HandleValuePackInfoChanged;
            HUDStack.Instance.OnStackChanged += HandleStackChanged;
            QuestUIManager.OnQuestStatusChanged += HandleQuestStatusChanged;
            FacebookManager.OnLoginSuccess += RefreshView;
        }

        private void Unsubscribe()
        {
            _isSubscribed = false;
            CurrencyManager.OnCurrencyChanged -= HandleCurrencyChanged;
            UserInfo.OnUserInfoChanged -= HandleUserInfoChanged;
            GameContextController.OnGameContextUpdated -= HandleGameContextUpdated;
            ValuePackManager.ValuePackInfoChanged -= HandleValuePackInfoChanged;
            if (HUDStack.Instance != null)
            {
                HUDStack.Instance.OnStackChanged -= HandleStackChanged;
            }
            QuestUIManager.OnQuestStatusChanged -= HandleQuestStatusChanged;
            FacebookManager.OnLoginSuccess -= RefreshView;
        }

        /// <summary>
        /// False, and the subscriptions end, once the view has been destroyed.
        /// </summary>
        private bool HasView()
        {
            if (_view == null)
            {
                Unsubscribe();
                return false;
            }
            return true;
        }

        private void RefreshView()
        {
            if (HasView())
            {
                _view.Refresh();
            }
        }

        private void RefreshAnimationState()
        {
            if (HasView())
            {
                _view.RefreshAnimationState();
            }
        }

        private void HandleCurrencyChanged(CurrencyType currencyType, int balance)
        {
            RefreshView();
        }

        private void HandleUserInfoChanged(UserInfo.UserInfoKeyType keyType)
        {
            RefreshView();
        }

        private void HandleGameContextUpdated(Dictionary<string, object> updatedKeys)
        {
            RefreshView();
        }

        private void HandleValuePackInfoChanged(ValuePack valuePack)
        {
            RefreshView();
        }

        private void HandleStackChanged(ListenerStackActionType action, int index)
        {
            RefreshAnimationState();
        }

        private void HandleQuestStatusChanged()
        {
            RefreshAnimationState();
        }
        #endregion
    }
}
