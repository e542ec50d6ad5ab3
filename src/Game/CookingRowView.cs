/*
 * Draws one recipe row in the cooking collection from a config object and reports the user's
 * selection back to the collection controller. Configure chooses the row's state: learned,
 * learnable, locked by level or by an in-progress discovery, or locked by a quest. It also sets
 * the optional mastery, limited-time, quest and order badges. Limited-time recipes start a
 * coroutine that checks once per second and, on expiry, switches the row to an expired look and
 * drops any selection. A quest-locked row offers an info button that builds a tooltip from the
 * locking quest and can jump to the visible quest once the camera zoom is undone.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Core.GameContext;
using Belsavel.Quests;
using Belsavel.Actions;

namespace Belsavel.Game
{
    /// <summary>
    /// Input for CookingRowView.Configure. The flags are read only there, while controller and
    /// lockingQuestId are kept for later taps.
    /// </summary>
    public class CookingRowViewConfig
    {
        public CookingCollectionViewController controller;
        public AppCraftMessage craftMessage;
        public bool isUnlocked;
        public bool canCraft;
        public bool isKnown;
        public bool isInProgress;
        public bool isCraftOrDiscoveryLimitedTime;
        public bool shouldShowMastery;
        public bool shouldShowQuestBadge;
        public bool shouldShowOrderBoard;
        public bool shouldShowTimedOrder;
        public int lockingQuestId;
    }

    public class CookingRowView : MonoBehaviour, IConfigurable<CookingRowViewConfig>, ICollectionViewElement, ISelectableElement
    {
        /// <summary>
        /// Fallback tooltip icon and title, used when the locking quest has no data.
        /// </summary>
        public const string kGenericQuestImage = "icon_quest_small.png";
        public const string kGenericQuestTitle = "Task";

        /// <summary>
        /// Seconds between expiry checks in CheckExpired.
        /// </summary>
        private const float kExpiredCheckFrequency = 1f;

        public int Index { get; set; }

        /// <summary>
        /// Setting this also sets the toggle, so the toggle's look follows the stored flag.
        /// </summary>
        public bool Selected 
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                _toggle.SetIsOn(_selected);
            }
        }

        public ElementSelectionCallback OnElementSelected { get; set; }

        [SerializeField] private FontController _nameLabel;
        [SerializeField] private FontController _quantityLabel;
        [SerializeField] private FontController _timeLabel;
        [SerializeField] private FontController _costLabel;
        [SerializeField] private FontController _lockedLabel;
        [SerializeField] private FontController _taskLockedLabel;
        [SerializeField] private Image _ingredientsOwnedImage;
        [SerializeField] private Image _recipeImage;
        [SerializeField] private Image _masteryLevelIcon;
        [SerializeField] private Image _limitedTimeIcon;
        [SerializeField] private GameObject _unlockedContainer;
        [SerializeField] private GameObject _lockedContainer;
        [SerializeField] private GameObject _disabledContainer;
        [SerializeField] private GameObject _learnContainer;
        [SerializeField] private GameObject _currencyContainer;
        [SerializeField] private GameObject _masteryContainer;
        [SerializeField] private GameObject _questTaskContainer;
        [SerializeField] private GameObject _limitedTimeContainer;
        [SerializeField] private GameObject _taskLockedContainer;
        [SerializeField] private GameObject _taskLockedInfoButton;
        [SerializeField] private GameObject _expiredContainer;
        [SerializeField] private GameObject _orderBoardContainer;
        [SerializeField] private GameObject _timedOrderContainer;
        [SerializeField] private Toggle _toggle;

        private AppCraftMessage _craftMessage;
        private CookingCollectionViewController _controller;
        private int _lockedQuestId;
        /// <summary>
        /// Filled by IsQuestIdOrParentVisible when the info button is tapped and read later by
        /// DismissAndShowQuestId, so it holds the id from the last lookup.
        /// </summary>
        private int _visibleQuestId;
        private bool _selected;

        public void Configure(CookingRowViewConfig config)
        {
            _controller = config.controller;
            _craftMessage = config.craftMessage;

            _nameLabel.text = _craftMessage.GetName();
            _quantityLabel.text = string.Format("{0}", _craftMessage.GetYield());
            _timeLabel.text = TimeUtils.FormatShortTimeString(_craftMessage.GetMaturity());

            if (_craftMessage.GetIncome() > 0f)
            {
                _currencyContainer.gameObject.SetActive(true);
                _costLabel.text = string.Format("{0}", _craftMessage.GetIncome());
            }
            else
            {
                _currencyContainer.gameObject.SetActive(false);
            }

            // Example: an unlocked recipe that is not yet known and has no discovery running shows
            // the learn container. If a discovery is in progress, the locked container below is
            // shown instead.
            _unlockedContainer.SetActive(config.isUnlocked && config.isKnown);
            _learnContainer.SetActive(config.isUnlocked && !config.isKnown && !config.isInProgress);
            _taskLockedContainer.SetActive(false);
            _expiredContainer.SetActive(false);

            _lockedContainer.SetActive(!config.isUnlocked || config.isInProgress);
            // This is computed from the locked container before the quest-locked branch below
            // hides it, so a quest-locked row keeps a toggle that cannot be pressed.
            _toggle.interactable = !_lockedContainer.activeSelf && config.craftMessage.IsSelectionEnabled;
            _disabledContainer.SetActive(!config.craftMessage.IsSelectionEnabled);
            _ingredientsOwnedImage.gameObject.SetActive(config.canCraft);

            _recipeImage.AsyncLoadSprite(_craftMessage.GetProductItemMessage().CellBoardItem.thumbnail);

            _lockedQuestId = config.lockingQuestId;

            // Update locked info
            if (_lockedContainer.activeSelf)
            {
                // The branches are checked in order: in-progress discovery, then level, then task.
                // A row locked for any other reason keeps the locked container and whatever label
                // text it already had.
                if (!config.isKnown && config.isInProgress)
                {
                    // Learning in progress
                    _lockedLabel.text = AppSharedStrings.DiscoveryInProgressString;
                }
                else if (_craftMessage.BaseCraft.minLevel > GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level)
                {
                    // Level locked
                    _lockedLabel.text = string.Format(AppSharedStrings.ItemLockedLevelString, _craftMessage.BaseCraft.minLevel);
                }
                else if (_craftMessage.IsLockedByTask())
                {
                    // Quest locked
                    _lockedContainer.SetActive(false);
                    // Swapping to the task-locked container changes the checks below: the
                    // limited-time badge tests the locked container, and the quest badge tests
                    // this one.
                    _taskLockedContainer.SetActive(true);

                    // Setup button state only, since info is shown at the click event call 
                    var quest = Singleton<QuestManager>.Instance.LoadQuestById(_lockedQuestId);
                    // The info button is shown only when the locking quest can be loaded, and the
                    // tap handler looks it up again.
                    _taskLockedInfoButton.SetActive(quest != null);
                    _taskLockedLabel.text = AppSharedStrings.CraftLockedByQuestString;
                }
            }

            // Setup mastery icon
            if (config.shouldShowMastery)
            {
                _masteryContainer.SetActive(true);
                _masteryLevelIcon.AsyncLoadSprite(_craftMessage.GetCraftMasteryDataSource().MasteryCurrentLevelIcon);
            }
            else
            {
                _masteryContainer.SetActive(false);
            }

            // Setup limited time icon
            if (!_lockedContainer.activeSelf && config.isCraftOrDiscoveryLimitedTime)
            {
                _limitedTimeContainer.SetActive(true);
            }
            else
            {
                _limitedTimeContainer.SetActive(false);
            }

            if (config.isCraftOrDiscoveryLimitedTime)
            {
                // Only limited-time rows check for expiry. The first check runs inside this call,
                // before the rest of Configure, and Cleanup stops the loop.
                StartCoroutine(CheckExpired());
            }

            // This reads the task-locked container set above, so a quest-locked row never shows
            // the quest badge. The order branches below may hide it again.
            _questTaskContainer.SetActive(config.shouldShowQuestBadge && !_taskLockedContainer.activeSelf);

            // Setup Timer and Order Badge
            if (config.shouldShowTimedOrder)
            {
                _timedOrderContainer.SetActive(true);
                _orderBoardContainer.SetActive(false);
                _questTaskContainer.SetActive(false);
            }
            else if (config.shouldShowOrderBoard)
            {
                _timedOrderContainer.SetActive(false);
                _orderBoardContainer.SetActive(true);
                _questTaskContainer.SetActive(false);
            }
            else
            {
                _timedOrderContainer.SetActive(false);
                _orderBoardContainer.SetActive(false);
            }
        }

        private System.Collections.IEnumerator CheckExpired()
        {
            // The loop runs until RefreshExpiredCheck returns false, which happens only once the
            // craft has expired, and then the coroutine ends.
            while (RefreshExpiredCheck())
            {
                yield return new WaitForSeconds(kExpiredCheckFrequency);
            }
        }

        bool RefreshExpiredCheck()
        {
            // Setup Expired State Early Out
            if (_craftMessage.IsExpired())
            {
                // The selection is cleared first so the controller does not keep an expired recipe
                // selected.
                DeselectIfSelected();
                _expiredContainer.SetActive(true);

                _toggle.interactable = false;
                _questTaskContainer.SetActive(false);
                _taskLockedContainer.SetActive(false);
                _limitedTimeContainer.SetActive(false);
                _masteryContainer.SetActive(false);
                _currencyContainer.SetActive(false);
                _disabledContainer.SetActive(false);
                _learnContainer.SetActive(false);
                _unlockedContainer.SetActive(false);
                _lockedContainer.SetActive(false);
                _orderBoardContainer.SetActive(false);

                // Returning false stops the polling coroutine, so the expired look is applied
                // once.
                return false;
            }

            return true;
        }

        void DeselectIfSelected()
        {
            if (Selected)
            {
                Selected = false;
                // The controller is told only when this row held the selection, so an unselected
                // row that expires does not disturb another row's selection.
                _controller.DeselectCurrentElement();
            }
        }

        public void Cleanup()
        {
            // Stops the expiry polling started in Configure, which is the only coroutine this
            // class starts.
            StopAllCoroutines();
        }

        public void OnToggleValueChanged(bool enabled)
        {
            // the toggle has been programmatically enabled, we don't want to trigger logic related just to user input
            if (!_toggle.WasTouched())
            {
                return;
            }

            // The external callback gets both selection and deselection, while the controller is
            // told only of selection, by row index.
            if (OnElementSelected != null)
            {
                OnElementSelected(this, enabled);
            }
            
            if (enabled)
            {
                _controller.OnElementSelected(Index);
            }
        }

        public void OnLockedByTaskInfoButtonTapped()
        {
            // Returns quietly when the craft is no longer locked by a task.
            if (!_craftMessage.IsLockedByTask())
            {
                return;
            }

            // Use Fallback Quest Tooltip Data
            string icon = kGenericQuestImage;
            string title = kGenericQuestTitle;

            var quest = Singleton<QuestManager>.Instance.LoadQuestById(_lockedQuestId);

            // No tooltip is shown when the locking quest cannot be loaded.
            if (quest == null)
            {
                return;
            }

            QuestMessage questData = quest.GetData();

            if (questData != null)
            {
                icon = questData.icon;
                title = questData.title;
            }

            // The out value is kept in the field so the go-to-quest action below can use it after
            // the tooltip's action is tapped.
            if (Singleton<VisibleQuestList>.Instance.IsQuestIdOrParentVisible(_lockedQuestId, out _visibleQuestId))
            {
                // locking quest is visible. allow player to jump to it to complete things
                var visibleQuest = Singleton<QuestManager>.Instance.LoadQuestById(_visibleQuestId);

                // Replace title and icon with visible quest if applicable.
                if (GameContextModel<AppConstantsMessage, AppConstants>.Instance.ReplaceTooltipWithVisibleQuestTitle)
                {
                    title = visibleQuest.GetData().title;
                    icon = visibleQuest.GetData().icon;
                }

                string text = string.Format(AppSharedStrings.TooltipLockedByCurrentQuestString, title);
                // Tapping the action runs DismissAndShowQuestId.
                var viewController = new MessageActionSliderViewController(text, icon, DismissAndShowQuestId, AppSharedStrings.TooltipGoToQuestString);
                MessageActionSliderViewController.Present(viewController, ViewPresentation.Immediate);
            }
            else
            {
                // player doesn't have the quest. display the title and icon of the quest that locked aforementioned recipe
                string text = string.Format(AppSharedStrings.TooltipLockedByFutureQuestString, title);
                var viewController = new MessageSliderViewController(text, icon);
                MessageSliderViewController.Present(viewController, ViewPresentation.Immediate);
            }
        }

        void DismissAndShowQuestId()
        {
            // The collection dialog is dismissed first. The quest view opens only after the camera
            // finishes undoing its zoom.
            _controller.DismissDialog();
            
            // An id that is not positive means there is no quest to open, so only the dismissal
            // happens.
            if (_visibleQuestId > 0)
            {
                // The variable is declared before it is assigned so the lambda can unsubscribe
                // itself, which makes it a one-shot handler for the next zoom-undo event.
                Action showQuestView = null;
                showQuestView = () =>
                {                   
                    QuestViewController.Present(new QuestViewController(_visibleQuestId), ViewPresentation.Immediate);
                    
                    GameActionZoomToPosition.CameraUndoZoomedToPositionFinished -= showQuestView;
                };
                
                GameActionZoomToPosition.CameraUndoZoomedToPositionFinished += showQuestView;
            }
        }
    }
}
