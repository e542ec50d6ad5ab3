/*
 * Drives the visual state of a timed order set building on a board cell through an Animator state
 * machine. It also serves UI and notification data by forwarding calls to the shared repair model
 * and the timed order set manager singleton. On Awake it subscribes to events and, if the shared
 * repair model already exists, subscribes to its repair callback and builds the animator;
 * otherwise that waits for the model-initialized event. Animator state behaviours report each
 * entered state back, which updates CurrentStateType and raises StateChanged. Level changes,
 * repairs, tap-to-finish and matching have-item events then fire further triggers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Belsavel.Actions;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.Game.TimedOrderSet;
using Belsavel.Items;
using UnityEngine;
using StringTable = Belsavel.Core.StringTable;

namespace Belsavel.Game
{
    /// <summary>
    /// Unity adds an AppCell if one is missing, so the GetRequiredComponent call in Awake has a
    /// component to find.
    /// </summary>
    [RequireComponent(typeof(AppCell))]
    public class AppTimedOrderSetBehaviour : MonoBehaviour, IAppNotificationDataSource, IAppTimedOrderSetUI,
                                             IAppTimedOrderSetRepairUI, IVisualStateSwitcherDelegate,
                                             Belsavel.Events.IEventListener
    {
        #region State name constants

        /// <summary>
        /// These strings are trigger names and must match the parameters of the animator controller
        /// loaded from AnimatorControllerName.
        /// </summary>
        private const string kIsLocked = "IsLocked";
        private const string kSurfaceLocked = "SurfaceLocked";
        private const string kIsUnderConstructionState = "IsUnderConstruction";
        private const string kIsBeingBuilt = "IsBeingBuilt";
        private const string kIsFullyBuilt = "IsFullyBuilt";

        private const string kIsReadyForTapping = "IsReadyForTapping";

        #endregion State name constants

        #region State Machine members

        /// <summary>
        /// Assigned only in SetupStateMachine, so every member that sets a trigger expects the
        /// state machine to have been built first.
        /// </summary>
        private Animator _animator;

        #endregion State Machine members

        /// <summary>
        /// Both events start with an empty handler, so they can be invoked without a null check
        /// even when nothing has subscribed.
        /// </summary>
        public event Action TimedOrderSetWasTapped = () => { };
        public event Action<Type> StateChanged = state => { };

        /// <summary>
        /// Written only by HandleStateEntered, so it holds the last state type reported by the
        /// animator's state behaviours.
        /// </summary>
        public Type CurrentStateType { get; private set; }

        /// <summary>
        /// Reads a static shared model, which can be null until the shared repair model is
        /// initialized; Awake checks for that.
        /// </summary>
        private AppTimedOrderSetRepairModel Model { get { return AppTimedOrderSetShareableRepairModelBehaviour.Model; } }

        /// <summary>
        /// Virtual so a subclass can load a different controller from Resources under another name.
        /// </summary>
        protected virtual string AnimatorControllerName { get { return "TimedOrderSetStateMachine"; } }

        public Transform CellPivot { get { return _cell.pivot; } }

        /// <summary>
        /// Ownership is decided by this object's IEditableItem id; an object without that component
        /// is never the owner.
        /// </summary>
        public bool IsOwnerOfRepairModel
        {
            get
            {
                IEditableItem editableItem = gameObject.GetComponent<IEditableItem>();
                if (editableItem == null)
                {
                    return false;
                }
                return Model.IsOwnerOfRepairModel(editableItem.ItemId);
            }
        }

        private AppCell _cell;

        #region MonoBehaviour methods

        /// <summary>
        /// The cell is fetched before AttachToEvents because that method reads _cell.item.
        /// </summary>
        private void Awake()
        {
            _cell = gameObject.GetRequiredComponent<AppCell>();
            AttachToEvents();

            if (Model != null)
            {
                HandleSharedRepairModelInitialized();
            }
            IsFirstTimeAfterTimerRefresh = true;
        }

        /// <summary>
        /// The repair callback is removed only when the model exists, matching the only case in
        /// which it could have been added.
        /// </summary>
        void OnDestroy()
        {
            if (Model != null)
            {
                Model.OnRepairDelegate -= OnRepairDelegate;
            }
            DetachFromEvents();
        }
        private void OnTimedOrderSetTimerRefreshed()
        {
            IsFirstTimeAfterTimerRefresh = true;
        }

        #endregion MonoBehaviour methods

        #region AppTimedOrderSetState setup methods

        private void OnSharedRepairModelInitialized()
        {
            HandleSharedRepairModelInitialized();
        }

        /// <summary>
        /// Reached either straight from Awake, when the model already exists, or later through the
        /// shared model's initialized event.
        /// </summary>
        private void HandleSharedRepairModelInitialized()
        {
            Model.OnRepairDelegate += OnRepairDelegate;
            SetupStateMachine();
        }

        #endregion AppTimedOrderSetState setup methods

        #region AppCell event methods

        private void HandleCellItemLoaded() { StartCoroutine(NotifyVisualStateInitializedAsync()); }

        /// <summary>
        /// Runs as a coroutine so every component gets the broadcast only after the loaded item has
        /// been drawn for one frame.
        /// </summary>
        private IEnumerator NotifyVisualStateInitializedAsync()
        {
            // wait until the object is rendered
            yield return new WaitForEndOfFrame();
            // **BroadcastMessage** is used because multiple components need to know that we're ready
            // -- there isn't much of an advantage in **SendMessage**
            gameObject.BroadcastMessage("AppVisualStateInitialize", this, SendMessageOptions.DontRequireReceiver);
        }

        #endregion AppCell event methods

        #region unnamed setup / tear down methods

        /// <summary>
        /// Instantiate gives this object its own copy of the controller, so trigger and state
        /// changes do not affect other cells that load the same resource.
        /// </summary>
        private void SetupStateMachine()
        {
            _animator = gameObject.GetOrAddComponent<Animator>();
            _animator.runtimeAnimatorController =
                UnityEngine.Object.Instantiate(Resources.Load<RuntimeAnimatorController>(AnimatorControllerName));
            AppTimedOrderSetStateMachineBehaviour[] behaviours =
                _animator.GetBehaviours<AppTimedOrderSetStateMachineBehaviour>();
            // Each state behaviour gets a back reference to this object and reports its entered
            // state through HandleStateEntered.
            foreach (var b in behaviours)
            {
                b.TimedOrderSetBehaviour = this;
                b.StateEntered += HandleStateEntered;
            }

            // The initial trigger is picked by priority. Lock checks come first, then
            // construction, then tapping. For example, with BoardProgressTimeLeft at exactly 0,
            // the tapping check fails because 0 < 0 is false, so the fully built trigger fires.
            if (IsLocked) { _animator.SetTrigger(kIsLocked); }
            else if (ShouldSurfaceLockedState) { _animator.SetTrigger(kSurfaceLocked); }
            else if (Model.IsUnderConstruction()) { _animator.SetTrigger(kIsUnderConstructionState); }
            else if (Model.IsBeingBuilt()) { _animator.SetTrigger(kIsBeingBuilt); }
            else if (BoardProgressTimeLeft < 0 && Model.NeedsTap()) { _animator.SetTrigger(kIsReadyForTapping); }
            else { _animator.SetTrigger(kIsFullyBuilt); }
        }

        /// <summary>
        /// Only a change of state type raises StateChanged; entering the same type again is
        /// ignored.
        /// </summary>
        private void HandleStateEntered(Type stateType)
        {
            if (stateType != CurrentStateType)
            {
                CurrentStateType = stateType;
                StateChanged(stateType);
            }
        }

        /// <summary>
        /// Turns the end of a tap on this object into the TimedOrderSetWasTapped event.
        /// </summary>
        private void OnObjectTapEnded() { TimedOrderSetWasTapped(); }

        /// <summary>
        /// The shared model's repair callback moves this cell straight into the being-built state.
        /// </summary>
        private void OnRepairDelegate() { _animator.SetTrigger(kIsBeingBuilt); }

        #endregion unnamed setup / tear down methods

        #region Private Methods

        /// <summary>
        /// Only level changes are handled. A model that is still locked and below the surface level
        /// gets no trigger.
        /// </summary>
        public void HandleUserInfoChanged(UserInfo.UserInfoKeyType type)
        {
            if (type == UserInfo.UserInfoKeyType.Level)
            {
                // On a level change, an unlocked model that is still under construction shows that
                // state. A still-locked model whose level now reaches the surface minimum shows the
                // surfaced locked state.
                if (Model.IsUnlocked && Model.IsUnderConstruction()) { _animator.SetTrigger(kIsUnderConstructionState); }
                else if (ShouldSurfaceLockedState) { _animator.SetTrigger(kSurfaceLocked); }
            }
        }

        #endregion

        #region IAppRepairable implementation

        /// <summary>
        /// These repair members pass straight through to the shared model, so all cells see the
        /// same parts and costs.
        /// </summary>
        public bool NeedsParts { get { return Model.NeedsParts; } }

        public ConstructablePartList PartsForRepair { get { return Model.PartsForRepair; } }

        public int BuyAllPartsCost { get { return Model.BuyAllCost; } }

        public int BuyAllMissingPartsCost { get { return Model.BuyAllPartsCurrencyMissing; } }

        public bool BuyAllRepairParts() { return Model.BuyAllParts(); }

        public bool RepairItem() { return Model.RepairItem(); }

        #endregion IAppRepairable implementation

        #region IAppTimedOrderSetRepairUI implementation

        public string LockedMessageHeader { get { return Model.LockedMessageHeader; } }

        public string LockedMessage { get { return Model.LockedMessage; } }

        public string GuideName { get { return Model.GuideName; } }

        public string GuideJobName { get { return Model.GuideJobName; } }

        public int MinLevel { get { return Model.MinLevel; } }

        public int MinExpansion { get { return Model.MinExpansion; } }

        public int UserExpansionCount { get { return Model.UserExpansionCount; } }

        public bool IsLevelRequirementMet { get { return Model.IsLevelRequirementMet; } }

        #region IAppTimedOrderSetUI implementation

        /// <summary>
        /// Time left is also read by SetupStateMachine, where a negative value marks the build
        /// timer as finished.
        /// </summary>
        public long BoardProgressTimeLeft { get { return Model.TimeLeft; } }

        public long BoardProgressMaturity { get { return Model.BuildMaturity; } }

        public float RepairProgress { get { return Model.TimeProgress; } }

        public int ProratedFertilizeCost { get { return Model.ProratedFertilizeCost; } }

        #endregion IAppTimedOrderSetUI implementation

        public string ItemName { get { return Model.ItemName; } }

        /// <summary>
        /// IsLocked and ShouldSurfaceLockedState split a model that is not unlocked at
        /// OrdersetSurfaceMinLevel. With a minimum of 10, level 9 is locked and level 10 is
        /// surfaced; once the model is unlocked, both are false.
        /// </summary>
        private bool IsLocked { get { return GameContextModel<Belsavel.Core.GameContext.IUserInfoMessage, UserInfo>.Instance.Level < GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrdersetSurfaceMinLevel && !Model.IsUnlocked; } }

        private bool ShouldSurfaceLockedState { get { return GameContextModel<Belsavel.Core.GameContext.IUserInfoMessage, UserInfo>.Instance.Level >= GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrdersetSurfaceMinLevel && !Model.IsUnlocked; } }

        #endregion IAppTimedOrderSetRepairUI implementation

        #region IAppTimedOrderSetRepairUI implementation

        public bool FertilizeRepair() { return Model.FertilizeRepair(); }

        /// <summary>
        /// Only the owner of the repair model finishes the build and moves to the fully built
        /// state. Any other cell instead centres the camera on the model's pivot and highlights it.
        /// </summary>
        public void TapToFinishBuilding()
        {
            if (IsOwnerOfRepairModel)
            {
                Model.TapToFinishBuilding();
                _animator.SetTrigger(kIsFullyBuilt);
            }
            else
            {
                var moveAction = new GameActionCenterCameraOnTransform(Model.CellPivot);
                moveAction.Execute();
                var highlightAction = new GameActionHighlightTransform(Model.CellPivot);
                highlightAction.Execute();
            }
        }

        #endregion IAppTimedOrderSetRepairUI implementation

        #region IAppTimedOrderSetUI implementation
        /// <summary>
        /// Adds a handler to StateChanged; a caller removes it with ClearStateChangeEvent.
        /// </summary>
        public void SetStateChangeEvent(Action<Type> callback)
        {
            StateChanged += callback;
        }

        public void ClearStateChangeEvent(Action<Type> callback)
        {
            StateChanged -= callback;
        }


        public Type CurrentState { get { return CurrentStateType; } }

        public string GuideThumbnail { get { return Model.GuideThumbnail; } }


        /// <summary>
        /// The order-set members below forward to the manager singleton, so cooldown, orders, costs
        /// and rewards come from one shared source rather than from this cell.
        /// </summary>
        public int GetCooldownCost()
        {
            return AppTimedOrdersetManager.Instance.GetFavorCostToSpeedUpCooldown();
        }

        public bool IsComplete()
        {
            return AppTimedOrdersetManager.Instance.IsComplete();
        }

        public bool IsOnCooldown()
        {
            return AppTimedOrdersetManager.Instance.IsOnCooldown();
        }

        public bool RequestNewTimedOrderSetIfNecessary()
        {
            return AppTimedOrdersetManager.Instance.RequestNewTimedOrderSetIfNecessary();
        }

        public bool CompleteOrderSet()
        {
            return AppTimedOrdersetManager.Instance.CompleteOrderSet();
        }

        public bool CompleteOrderWithFavor(string key)
        {
            return AppTimedOrdersetManager.Instance.CompleteOrderWithFavor(key);
        }

        public bool CompleteOrdersetWithFavor()
        {
            return AppTimedOrdersetManager.Instance.CompleteOrdersetWithFavor();
        }

        public int GetMissingFavorSpeedupCostForOrder(string key)
        {
            return AppTimedOrdersetManager.Instance.GetMissingFavorSpeedupCostForOrder(key);
        }

        public int GetMissingFavorSpeedupCostForOrderSet()
        {
            return AppTimedOrdersetManager.Instance.GetMissingFavorSpeedupCostForOrderSet();
        }

        public int GetFavorSpeedupCostForOrder(string key)
        {
            return AppTimedOrdersetManager.Instance.GetFavorSpeedupCostForOrder(key);
        }

        public int GetFavorSpeedupCostForOrderSet()
        {
            return AppTimedOrdersetManager.Instance.GetFavorSpeedupCostForOrderSet();
        }

        public List<IAppTimedOrder> GetCurrentOrders()
        {
            return AppTimedOrdersetManager.Instance.GetCurrentOrders();
        }

        public bool IsOrderSetReady()
        {
            return AppTimedOrdersetManager.Instance.IsOrderSetReady();
        }

        public bool IsExpired()
        {
            return AppTimedOrdersetManager.Instance.IsExpired();
        }

        /// <summary>
        /// Reads the manager's TimeLeft property, unlike CooldownTimeLeft, which calls a method.
        /// </summary>
        public long TimeLeft()
        {
            return AppTimedOrdersetManager.Instance.TimeLeft;
        }

        public long CooldownTimeLeft()
        {
            return AppTimedOrdersetManager.Instance.CooldownTimeLeft();
        }

        public List<Rewards.IReward> GetLootRewards()
        {
            return AppTimedOrdersetManager.Instance.GetLootRewards();
        }

        public List<string> GetLootRewardIcons()
        {
            return AppTimedOrdersetManager.Instance.GetLootRewardIcons();
        }

        public int GetFavorSpeedupCostRefreshOrderset()
        {
            return AppTimedOrdersetManager.Instance.GetFavorSpeedupCostRefreshOrderset();
        }

        public int GetPrizeShopCategoryIndex()
        {
            return AppTimedOrdersetManager.Instance.GetPrizeShopCategoryIndex();
        }

        public bool RefreshOrderSet()
        {
            return AppTimedOrdersetManager.Instance.RefreshOrderSet();
        }

        /// <summary>
        /// These attach to static manager events, so each callback stays subscribed until the
        /// matching detach call.
        /// </summary>
        public void AttachOrderSetRefreshedEvent(Action callback)
        {
            AppTimedOrdersetManager.OnOrderSetRefreshed += callback;
        }

        public void DetachOrderSetRefreshedEvent(Action callback)
        {
            AppTimedOrdersetManager.OnOrderSetRefreshed -= callback;
        }

        public void AttachOrderSetTimerRefreshedEvent(Action callback)
        {
            AppTimedOrdersetManager.OnOrderSetTimerRefreshed += callback;
        }

        public void DetachOrderSetTimerRefreshedEvent(Action callback)
        {
            AppTimedOrdersetManager.OnOrderSetTimerRefreshed -= callback;
        }

        public int GetScheduleIndex() {return AppTimedOrdersetManager.Instance.ScheduleIndex;}

        /// <summary>
        /// Within this class it is only ever set to true: in Awake and on each order set timer
        /// refresh.
        /// </summary>
        public bool IsFirstTimeAfterTimerRefresh { get; set; }

        /// <summary>
        /// True only for an unlocked model that is neither under construction, being built, nor
        /// waiting for a tap.
        /// </summary>
        public bool IsFullyBuilt() {
            return Model.IsUnlocked && !Model.IsUnderConstruction() && !Model.IsBeingBuilt() && !Model.NeedsTap();
        }
        #endregion IAppTimedOrderSetUI implementation
        #region IAppNotificationDataSource implementation

        /// <summary>
        /// Returns at most one notification, and an empty list unless the building is fully built.
        /// </summary>
        public List<AppScheduleLocalNotification> GetScheduledNotification()
        {
            List<AppScheduleLocalNotification> notifications = new List<AppScheduleLocalNotification>();
            
            if(!IsFullyBuilt())
                return notifications;
            // While on cooldown, the new order set notification is delayed by the remaining
            // cooldown time.
            if (IsOnCooldown())
            {
                notifications.Add(new AppScheduleLocalNotification(LocalNotificationPriority.kTimedOrderSetNewOrderSetReady, LocalNotificationCategory.kTimedOrderSet, (int) CooldownTimeLeft(), 0, AppNotificationStringKeys.kTimedOrderSetNewOrderSetReady));
            }
            else if(TimeLeft() > GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrderSetExpireNotificationWarningTime)
            {
                int delay = (int)(TimeLeft() - GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrderSetExpireNotificationWarningTime);
                notifications.Add(new AppScheduleLocalNotification(LocalNotificationPriority.kTimedOrderSetRunningOutOfTime, LocalNotificationCategory.kTimedOrderSet, delay, 0, AppNotificationStringKeys.kTimedOrderSetRunningOutOfTime));
            }
            return notifications;
        }
        
        /// <summary>
        /// Flags the next use after a timer refresh by setting IsFirstTimeAfterTimerRefresh.
        /// </summary>
        private void OnOrderSetTimerRefreshed()
        {
            IsFirstTimeAfterTimerRefresh = true;
        }
        #endregion IAppNotificationDataSource implementation
        
        #region Event related methods
        /// <summary>
        /// CellItemLoaded is hooked only if the cell already has an item when this runs; the other
        /// subscriptions are static or global.
        /// </summary>
        public void AttachToEvents()
        {
            if (_cell.item != null)
            {
                _cell.item.CellItemLoaded += HandleCellItemLoaded;
            }
            UserInfo.OnUserInfoChanged += HandleUserInfoChanged;
            EventManager.AttachListenerToEvent(UpdateHaveItemEvent.GetSharedEvent(), this);
            AppTimedOrderSetShareableRepairModelBehaviour.OnSharedRepairModelInitialized += OnSharedRepairModelInitialized;
            AppTimedOrdersetManager.OnOrderSetTimerRefreshed += OnOrderSetTimerRefreshed;
        }

        /// <summary>
        /// Only an UpdateHaveItemEvent whose item id equals the model's store id moves the state
        /// machine to fully built.
        /// </summary>
        public void OnEventReceived(Belsavel.Events.IEvent eventReceived)
        {
            var updateHaveItemEvent = eventReceived as UpdateHaveItemEvent;

            if (updateHaveItemEvent != null && updateHaveItemEvent.ItemId == Model.StoreId)
            {
                _animator.SetTrigger(kIsFullyBuilt);
            }
        }

        /// <summary>
        /// Removes exactly the subscriptions made in AttachToEvents, including the cell item check.
        /// </summary>
        public void DetachFromEvents()
        {
            if (_cell.item != null)
            {
                _cell.item.CellItemLoaded -= HandleCellItemLoaded;
            }
            UserInfo.OnUserInfoChanged -= HandleUserInfoChanged;
            EventManager.DetachListenerForEvent(UpdateHaveItemEvent.GetSharedEvent(), this);
            AppTimedOrderSetShareableRepairModelBehaviour.OnSharedRepairModelInitialized -= OnSharedRepairModelInitialized;
            AppTimedOrdersetManager.OnOrderSetTimerRefreshed -= OnOrderSetTimerRefreshed;
        }
        #endregion
    }
}
