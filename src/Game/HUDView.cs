/*
 * Shows the HUD. Configure stores the controller and copies its values into labels, buttons and
 * countdowns. Refresh marks the controller dirty and configures again, and each button handler
 * forwards to the controller. While alive, it registers the coin and experience image transforms
 * in a shared registry under fixed keys. RefreshAnimationState sets an animator trigger named
 * after the controller's current state one frame later, and shows a quest arrow that hides again
 * when its tween finishes.
 */
using System.Collections;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Belsavel.Game 
{
    public class HUDView : MonoBehaviour, IConfigurable<HUDViewController>
    {
        private HUDViewController _controller;

        [SerializeField]
        private RectTransform _coinImage;
        [SerializeField]
        private RectTransform _expImage;
        [SerializeField]
        private FontController _coinLabel;
        [SerializeField]
        private FontController _gemLabel;
        [SerializeField]
        private FontController _extraCurrency1;
        [SerializeField]
        private FontController _extraCurrency2;
        [SerializeField]
        private FontController _extraCurrency3;
        [SerializeField]
        private FontController _socialLabel;
        [SerializeField]
        private FontController _levelLabel;
        [SerializeField]
        private FontController _expLabel;
        [SerializeField]
        private Slider _expProgressBar;
        [SerializeField]
        private TweenController _questArrowTweenController;
        [SerializeField]
        private GameObject _questProgressArrow;
        [SerializeField]
        private GameObject _questNewArrow;
        [SerializeField]
        private FontController _newItemLabel;
        [SerializeField]
        private ViewManager _hudViewMananger;
        [SerializeField]
        private GameObject _socialConnectButton;
        [SerializeField]
        private GameObject _socialConnectButtonWithReward;
        [SerializeField]
        private GameObject _messageCenterButton;
        [SerializeField]
        private GameObject _messageCenterNotification;
        [SerializeField]
        private FontController _messageCenterNotificationText;
        [SerializeField]
        private RectTransform _gemButtonTransform;
        [SerializeField]
        private GameObject _valuePackButton;
        [SerializeField]
        private Image _valuePackButtonImage;
        [SerializeField]
        private GameObject _valuePackTimerContainer;
        [SerializeField]
        private CountdownLabel _valuePackTimerLabel;
        [SerializeField]
        private GameObject _limitedTimeButton;
        [SerializeField]
        private Image _limitedTimeButtonImage;
        [SerializeField]
        private GameObject _limitedTimerContainer;
        [SerializeField]
        private CountdownLabel _limitedTimerLabel;
        [SerializeField]
        private GameObject _gemSaleContainer;
        [SerializeField]
        private GameObject _timedOrderSetButton;
        [SerializeField]
        private AppTimedOrderSetRepairBehaviour _timedOrderSetRepairBehaviour;
        
        /// <summary>
        /// The quest arrow now shown, either the progress or the new arrow; null when none is
        /// shown.
        /// </summary>
        private GameObject _activeQuestArrow;

        private AnimatorStateMachineAdapter _adapter;

        private void Awake() 
        {
            _adapter = gameObject.GetOrAddComponent<AnimatorStateMachineAdapter>();
            
            // Other code looks these transforms up by key; OnDestroy unregisters the same key and
            // transform pairs.
            Registry<RectTransform>.Instance.Register("HUD_CASH_IMAGE", _coinImage);
            Registry<RectTransform>.Instance.Register("HUD_EXPERIENCE_IMAGE", _expImage);
        }

        private void OnDestroy()
        {
            Registry<RectTransform>.Instance.Unregister("HUD_CASH_IMAGE", _coinImage);
            Registry<RectTransform>.Instance.Unregister("HUD_EXPERIENCE_IMAGE", _expImage);
        }

        public void Configure(HUDViewController controller) 
        {
            _controller = controller;

            // The quest arrow and animator state are not part of this pass; they are handled by
            // RefreshAnimationState.
            RefreshCurrency();
            RefreshShopNewItemCount();
            RefreshHUDViewManager();
            RefreshSocial();
            RefreshEventUI();
            RefreshTimedOrderSetButton();
        }

        public void Refresh() 
        {
            // Before the first Configure there is no controller, so a Refresh does nothing.
            if (_controller == null) 
            {
                return;
            }

            // The controller is marked dirty first, then every Refresh step in Configure rereads
            // it.
            _controller.SetDirty();
            Configure(_controller);
        }

        public void RefreshAnimationState() 
        {
            // There is a 1 frame delay between when the state is actually updated/setup for the animation controller. We wait for end of frame to create
            // the correct state for the HUD animation controller.
            StopAllCoroutines();

            StartCoroutine(AsyncRefreshAnimationState());

            RefreshQuestArrow();
        }

        private IEnumerator AsyncRefreshAnimationState() 
        {
            yield return new WaitForEndOfFrame();

            var currentState = _controller.CurrentState;
            if (string.IsNullOrEmpty(currentState) == false)
            {
                // A trigger is sent only when the animator is in another state or is
                // mid-transition. For example, if the state is "Hidden" and the animator is
                // already idle in Hidden, nothing is sent.
                if (_adapter.IsInState(currentState) == false || _adapter.IsInTransition() == true)
                {
                    _adapter.SetTrigger(currentState);
                }
            }
        }

        private void RefreshCurrency()
        {
            _coinLabel.text = _controller.CashAmount.ToString();
            _gemLabel.text = _controller.FavorAmount.ToString();
            _gemSaleContainer.SetActive(_controller.HasProductOnSale);
            _extraCurrency1.text = _controller.ExtraCurrency1Amount.ToString();
            _extraCurrency2.text = _controller.ExtraCurrency2Amount.ToString();
            _extraCurrency3.text = _controller.ExtraCurrency3Amount.ToString();
            _levelLabel.text = _controller.Level.ToString();
            _expLabel.text = _controller.Experience.ToString();
            _expProgressBar.value = _controller.ExperienceProgress;

            // For example, 3 out of a maximum of 10 shows "3/10".
            _socialLabel.text = string.Format("{0}/{1}", _controller.SocialAmount, _controller.SocialMax);
        }

        private void RefreshQuestArrow()
        {
            // The previous arrow is hidden and its tween stopped before a new one is chosen.
            if (_activeQuestArrow != null)
            {
                _questArrowTweenController.Play = false;
                _activeQuestArrow.SetActive(false);
            }

            if (_controller.ShouldShowQuestArrow() == true)
            {
                switch(_controller.QuestStatus)
                {
                    case QuestArrowModel.QuestStatus.HasNew:
                        _activeQuestArrow = _questNewArrow;
                    break;

                    case QuestArrowModel.QuestStatus.InProgress:
                        _activeQuestArrow = _questProgressArrow;
                    break;

                    // Any other status leaves no arrow shown.
                    default:
                        _activeQuestArrow = null;
                    break;
                }

                if (_activeQuestArrow != null)
                {
                    _activeQuestArrow.SetActive(true);
                    // When the tween finishes, OnArrowCompletePlaying hides the arrow again and
                    // tells the controller.
                    _questArrowTweenController.PlayOneShot(OnArrowCompletePlaying);
                }
            }
        }

        private void RefreshHUDViewManager()
        {
            _controller.UpdateHUDViewManager(_hudViewMananger.GetAttachedViews());
        }

        private void OnArrowCompletePlaying()
        {
            _questArrowTweenController.Play = false;

            if (_activeQuestArrow != null)
            {
                _activeQuestArrow.SetActive(false);
                _activeQuestArrow = null;
            }

            _controller.OnArrowCompletePlaying();
        }

        private void RefreshShopNewItemCount()
        {
            int newItemCount = _controller.GetUnviewedUnlockedItems();
            // The label's parent container is hidden when the count is zero; the text is only
            // rewritten for a nonzero count.
            _newItemLabel.gameObject.transform.parent.gameObject.SetActive(newItemCount != 0);
            if (newItemCount != 0)
            {
                _newItemLabel.text = newItemCount.ToString();
            }
        }

        private void RefreshSocial()
        {
            _socialConnectButton.SetActive(_controller.ShouldDisplaySocialConnectedWithoutReward);
            _socialConnectButtonWithReward.SetActive(_controller.ShouldDisplaySocialConnectedWithReward);
            _messageCenterButton.SetActive(_controller.ShouldDisplayMessageCenter);
            // The count text is set only when the notification is shown.
            if (_controller.ShouldDisplayMessageCenterNotification == true)
            {
                _messageCenterNotification.SetActive(true);
                _messageCenterNotificationText.text = _controller.MessageCenterCount.ToString();
            }
            else 
            {
                _messageCenterNotification.SetActive(false);
            }
        }

        private void RefreshEventUI()
        {
            if (_controller.HasValuePack == true)
            {
                _valuePackButton.SetActive(true);

                // The countdown is shown only for a positive remaining time; otherwise the button
                // stays visible without a timer.
                if (_controller.ValuePackRemainingTime > 0)
                {
                    _valuePackTimerContainer.SetActive(true);
                    _valuePackTimerLabel.SetupCountdown(_controller.ValuePackRemainingTime, TimeUtils.FormatTwoDigitDHMSString);
                }
                else 
                {
                    _valuePackTimerContainer.SetActive(false);
                }

                // With no icon name, the button keeps whatever sprite it already has.
                if (string.IsNullOrEmpty(_controller.ValuePackIcon) == false)
                {
                    _valuePackButton.GetComponent<Image>().AsyncLoadSprite(_controller.ValuePackIcon);
                }
            }
            else 
            {
                _valuePackButton.SetActive(false);
            }

            if (_controller.HasLimitedTimeEvent == true)
            {
                _limitedTimeButton.SetActive(true);

                if (_controller.LimitedTimeEventRemainingTime > 0)
                {
                    _limitedTimerContainer.SetActive(true);
                    _limitedTimerLabel.SetupCountdown(_controller.LimitedTimeEventRemainingTime, TimeUtils.FormatTwoDigitDHMSString);

                    // The featured image is loaded only when the event still has time left.
                    _limitedTimeButton.GetComponent<Image>().AsyncLoadSprite(_controller.CurrentFeaturedHUDButtonImage);
                }
                else 
                {
                    _limitedTimerContainer.SetActive(false);
                }
            }
            else 
            {
                _limitedTimeButton.SetActive(false);
            }
        }

        public void RefreshTimedOrderSetButton()
        {
            _timedOrderSetButton.SetActive(_controller.IsTimedOrderSetButtonActive(_timedOrderSetRepairBehaviour));
        }

        public void OnExpButtonPressed()
        {
            // no function
        }

        public void OnCoinButtonPressed()
        {
            _controller.OpenCoinShopDialog();
        }

        public void OnGemButtonPressed()
        {
            _controller.OpenGemShopDialog(); 
        }
        
        public void OnExtraCurrencyButtonPressed()
        {
            _controller.OnExtraCurrencyButtonPressed(); 
        }

        public void OnQuickServeButtonPressed()
        {
            _controller.OpenSocialFriendsDialog();
        }

        public void OnMessageCenterButtonPressed()
        {
            _controller.OpenSocialDialog();
        }

        public void OnTimedOrderSetButtonPressed()
        {
            _controller.OpenTimedOrderSetDialog(_timedOrderSetRepairBehaviour);
        }

        public void OnNeighborButtonPressed()
        {
            _controller.OpenNeighborDialog();
        }

        public void OnSettingsButtonPressed()
        {
            _controller.OpenSettingsDialog();
        }

        public void OnShopButtonPressed()
        {
            _controller.OpenShopDialog();
        }

        public void OnQuestButtonPressed()
        {
            // The arrow tween is reset before the quest dialog opens.
            _questArrowTweenController.ResetController();
            _controller.OpenQuestDialog();
        }

        public void OnStarRatingButtonPressed()
        {
            _controller.OpenStarRatingDialog();
        }

        public void OnValuePackButtonPressed()
        {
            _controller.OpenValuePackDialog();
        }

        public void OnLimitedTimeButtonPressed()
        {
            _controller.CurrentFeaturedHUDButtonAction();
        }

        public Vector3 GemPosition 
        {
            get
            {
                // Offsets from the button's local position by a quarter of its width to the right
                // and half its height down. For example, position (100, 50, 0) with a rect of 80
                // by 40 gives (120, 30, 0).
                return new Vector3(_gemButtonTransform.transform.localPosition.x + _gemButtonTransform.rect.width/4, 
                                   _gemButtonTransform.transform.localPosition.y - _gemButtonTransform.rect.height/2, 
                                   _gemButtonTransform.transform.localPosition.z);
            }
        }
    }
}
