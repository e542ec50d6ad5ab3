/*
 * A pooled collection cell for one order slot. It switches among the normal, refreshing (cooldown)
 * and locked containers, and drives an animator through an AnimatorStateMachineAdapter. Configure
 * chooses the starting container without animation, based on the controller. After that, button
 * presses go through the controller, and only a successful result fires an animator trigger. The
 * state-exit callbacks registered in Awake chain the follow-up steps: Deliver leads to the reward
 * view and then refreshing; Delete leads to refreshing; slot ready or speed-up leads to
 * RefreshComplete, then NewOrder, then normal. State changes report through the animation callback
 * whether an animation is in progress, and the collection uses that to lock scrolling.
 */
using System;
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Game.OrderBoard;

namespace Belsavel.Game
{
    public class OrderBoardCollectionElementViewConfig
    {
        public OrderBoardCollectionElementViewController controller;
        /// <summary>
        /// Invoked with true when a delivery animation starts and with false when the normal or
        /// refreshing state is reached.
        /// </summary>
        public Action<bool> animationStateChangedCallback;
    }

    public class OrderBoardCollectionElementView : MonoBehaviour,
        IConfigurable<OrderBoardCollectionElementViewConfig>,
        ICollectionViewElement
    {
        [SerializeField]
        RectTransform _normalStateContainer;
        [SerializeField]
        RectTransform _refreshingStateContainer;
        [SerializeField]
        RectTransform _lockedStateContainer;
        [SerializeField]
        RectTransform _requirementContainer;
        [SerializeField]
        RectTransform _rewardContainer;
        [SerializeField]
        FontController _orderNameLabel;
        [SerializeField]
        FontController _speedUpCostLabel;
        [SerializeField]
        FontController _deliverGemButtonLabel;
        [SerializeField]
        FontController _unlockLabel;
        [SerializeField]
        CountdownLabel _cooldownLabel;
        [SerializeField]
        Button _deliverButton;
        [SerializeField]
        Button _deliverGemButton;

        Action<bool>                        _onAnimationStateChangedCallback;
        OrderBoardCollectionElementViewController _controller;
        /// <summary>
        /// Must exist on the same GameObject, because Awake and OnDestroy dereference it without a
        /// check.
        /// </summary>
        AnimatorStateMachineAdapter         _adapter;

        void Awake()
        {
            _adapter = GetComponent<AnimatorStateMachineAdapter>();
            // Each callback fires when the named animator state exits, and that is what moves the
            // cell to its next state.
            _adapter.AddAnimatorStateCallback("Deliver", AnimatorStateEventBitmask.StateExit, OnDeliverAnimationComplete);
            _adapter.AddAnimatorStateCallback("Delete", AnimatorStateEventBitmask.StateExit, OnDeleteAnimationComplete);
            _adapter.AddAnimatorStateCallback("RefreshComplete", AnimatorStateEventBitmask.StateExit, OnRefreshCompleteAnimationComplete);
            _adapter.AddAnimatorStateCallback("NewOrder", AnimatorStateEventBitmask.StateExit, OnNewOrderAnimationComplete);

            // A static event raised for every slot; HandleOrderBoardSlotBecameReady filters it by
            // Index.
            OrderBoardManager.OrderBoardSlotBecameReady += HandleOrderBoardSlotBecameReady;        
        }

        void OnDestroy()
        {
            _adapter.RemoveAnimatorStateCallback("Deliver", AnimatorStateEventBitmask.StateExit, OnDeliverAnimationComplete);
            _adapter.RemoveAnimatorStateCallback("Delete", AnimatorStateEventBitmask.StateExit, OnDeleteAnimationComplete);
            _adapter.RemoveAnimatorStateCallback("RefreshComplete", AnimatorStateEventBitmask.StateExit, OnRefreshCompleteAnimationComplete);
            _adapter.RemoveAnimatorStateCallback("NewOrder", AnimatorStateEventBitmask.StateExit, OnNewOrderAnimationComplete);

            OrderBoardManager.OrderBoardSlotBecameReady -= HandleOrderBoardSlotBecameReady;
        }

        /// <summary>
        /// The null-slot check must come first, because IsSlotInCooldown dereferences the slot. The
        /// callback from the config must be non-null, since the normal and refreshing paths invoke
        /// it directly.
        /// </summary>
        public void Configure(OrderBoardCollectionElementViewConfig config)
        {
            _controller = config.controller;
            _onAnimationStateChangedCallback = config.animationStateChangedCallback;

            if (_controller.IsOrderSlotNull)
            {
                ChangeToLockedState();
            }
            else if (_controller.IsSlotInCooldown)
            {
                ChangeToRefreshingState(false);
            }
            else
            {
                ChangeToNormalState(false);
            }

            // Fired for every starting state, including locked. Locked is the one starting path
            // that does not invoke the animation callback.
            _adapter.SetTrigger("Idle");
        }

        public int Index { get; set; }

        /// <summary>
        /// Exactly one deliver button is shown. Full delivery appears when CanComplete is true;
        /// otherwise the gem button appears, labelled with the partial-completion favor cost.
        /// </summary>
        void RefreshTextAndButtons()
        {
            _orderNameLabel.text = _controller.OrderSlot.Name;
            
            _controller.RefreshRequirements(_requirementContainer);
            _controller.RefreshRewards(_rewardContainer);

            var canDeliver = _controller.OrderSlot.CanComplete();
            _deliverButton.gameObject.SetActive(canDeliver);
            _deliverButton.interactable = canDeliver;
            // The button's tween plays only while the order can be delivered.
            _deliverButton.GetComponent<TweenController>().Play = canDeliver;

            var canPartialDeliver = !canDeliver;
            _deliverGemButton.gameObject.SetActive(canPartialDeliver); 
            _deliverGemButton.interactable = canPartialDeliver;

            if (canPartialDeliver)
            {
                _deliverGemButtonLabel.text = _controller.OrderSlot.PartialCompleteFavorCost.ToString();
            }
        }

        public void ChangeToNormalState(bool animated = true)
        {
            RefreshTextAndButtons();

            _normalStateContainer.gameObject.SetActive(true);
            _refreshingStateContainer.gameObject.SetActive(false);
            _lockedStateContainer.gameObject.SetActive(false);

            if (animated)
            {
                _adapter.SetTrigger("Normal");
            }

            // Reporting false releases the scroll lock that a delivery animation set.
            _onAnimationStateChangedCallback(false);
        }

        public void ChangeToDeliverState(bool animated = true)
        {
            if (animated)
            {
                _adapter.SetTrigger("Deliver");
            }

            // Scrolling stays locked from here until the reward-claimed path reaches
            // ChangeToRefreshingState, which reports false.
            _onAnimationStateChangedCallback(true);
        }

        public void ChangeToLockedState()
        {
            _normalStateContainer.gameObject.SetActive(false);
            _refreshingStateContainer.gameObject.SetActive(false);
            _lockedStateContainer.gameObject.SetActive(true);

            // Shows the next unlock level for the user's current level. The schedule returns 0
            // when no higher level exists.
            _unlockLabel.text = AppStrings.Instance.StringForKey("ORDER_BOARD:UNLOCK_LEVEL", OrderSlotSchedule.Instance.GetNextUnlockLevel(UserInfo.Instance.Level));
        }

        public void ChangeToRefreshingState(bool animated = true)
        {
            // Make sure all required elements are present
            if (_adapter == null)
            {
                return;
            }

            _normalStateContainer.gameObject.SetActive(false);
            _refreshingStateContainer.gameObject.SetActive(true);
            _lockedStateContainer.gameObject.SetActive(false);

            // The countdown starts from the slot's remaining cooldown. The canvas group is then
            // reset to fully visible and interactable each time this state is entered.
            _cooldownLabel.SetupCountdown(_controller.OrderSlot.Cooldown);
            _cooldownLabel.RestartCountdown();

            _refreshingStateContainer.GetComponent<CanvasGroup>().alpha = 1;
            _refreshingStateContainer.GetComponent<CanvasGroup>().interactable = true;

            _speedUpCostLabel.text = _controller.OrderSlot.SpeedUpCost.ToString();

            if (animated)
            {
                _adapter.SetTrigger("Refreshing");
            }

            _onAnimationStateChangedCallback(false);
        }

        /// <summary>
        /// Keeps the refreshing container visible while the RefreshComplete animation plays. Its
        /// exit callback then moves the cell to the new-order state.
        /// </summary>
        void ChangeToRefreshCompleteState(bool animated = true)
        {
            _normalStateContainer.gameObject.SetActive(false);
            _refreshingStateContainer.gameObject.SetActive(true);
            _lockedStateContainer.gameObject.SetActive(false);

            if (animated)
            {
                _adapter.SetTrigger("RefreshComplete");
            }
        }

        void ChangeToNewOrderState(bool animated = true)
        {
            _normalStateContainer.gameObject.SetActive(true);
            _refreshingStateContainer.gameObject.SetActive(false);
            _lockedStateContainer.gameObject.SetActive(false);

            if (animated)
            {
                _adapter.SetTrigger("NewOrder");
            }

            // Runs after the containers switch, so the normal container is filled with the new
            // order's name, requirements and rewards.
            RefreshTextAndButtons();
        }

        public void ChangeToDeleteState(bool animated = true)
        {
            if (animated)
            {
                _adapter.SetTrigger("Delete");
            }
        }

        /// <summary>
        /// Reached on Deliver exit. Once the reward is claimed, OnRewardClaimed moves the cell into
        /// cooldown.
        /// </summary>
        void OnDeliverAnimationComplete()
        {
            // Pop reward screen
            _controller.ShowRewardView(OnRewardClaimed);
        }

        void OnDeleteAnimationComplete()
        {
            ChangeToRefreshingState(true);
        }

        void OnRefreshCompleteAnimationComplete()
        {
            // Go back to the normal state, we have a new item
            ChangeToNewOrderState(true);
        }

        void OnNewOrderAnimationComplete()
        {
            ChangeToNormalState(true);
        }

        /// <summary>
        /// Every cell receives the event, so only the cell whose Index matches the slot reacts.
        /// </summary>
        void HandleOrderBoardSlotBecameReady(int slotIndex)
        {
            if (Index != slotIndex)
            {
                return;
            }

            ChangeToRefreshCompleteState(true);
        }

        void OnRewardClaimed()
        {
            ChangeToRefreshingState(true);
        }

        /// <summary>
        /// Runs only after the user confirms in the dialog opened by OnRefreshButtonPressed. It
        /// animates only when the discard succeeds.
        /// </summary>
        void OnDeleteConfirmed()
        {
            if (_controller.DiscardOrder())
            {
                ChangeToDeleteState(true);
            }
        }

        /// <summary>
        /// Unity button handlers. Each one animates only when the controller reports success, so a
        /// failed or unaffordable action leaves the cell unchanged.
        /// </summary>
        public void OnDeliverButtonPressed()
        {
            if (_controller.DeliverOrder())
            {
                ChangeToDeliverState(true);
            }
        }

        public void OnDeliverGemButtonPressed()
        {
            if (_controller.DeliverGemOrder())
            {
                ChangeToDeliverState(true);
            }
        }

        public void OnRefreshButtonPressed()
        {
            _controller.ShowDeleteConfirmView(OnDeleteConfirmed);
        }

        /// <summary>
        /// A successful speed-up skips the rest of the cooldown and goes straight to the
        /// RefreshComplete animation.
        /// </summary>
        public void OnSpeedUpButtonPressed()
        {
            if (_controller.SpeedUpOrder())
            {
                ChangeToRefreshCompleteState(true);
            }
        }
    }
}
