/*
 * Keeps the order board's slots and its queue of order tickets in step with the game context
 * models, and turns player actions on slots into change events. Complete, partial complete,
 * discard and speed-up each check their preconditions, record a change event and adjust currency
 * or loot; all but speed-up then refill the slot from the ticket queue through PopTicketIntoSlot,
 * and all four call NotifyStateChanges. NotifyStateChanges raises the matching static event only
 * when the derived OrderBoardState differs from the last one seen. The local ticket queue mirrors
 * the model's ticket list, is rebuilt by MergeOrderBoardTicketList on game context updates, and
 * triggers a throttled API request for more tickets when it runs low. A repeating tick raises
 * OrderBoardSlotBecameReady for slots whose cooldown has just ended, and AddOrderItems lets
 * delivered items fill requirements on slots that are not cooling down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;
using Belsavel.Crafting;
using Belsavel.Currency;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.Items;
using Belsavel.Loot;
using Belsavel.OrderBoard;
using Belsavel.OrderBoard.ChangeEvents;
using Belsavel.Rewards;
using Belsavel.UI;

namespace Belsavel.Game
{
    namespace OrderBoard
    {
        public class OrderBoardManager : Singleton<OrderBoardManager>, IOrderListener, IOrderSlotDataSource
        {
            /// <summary>
            /// Item record read by OrderBoardItemMessage; its MinLevel is the user level the board
            /// unlocks at, and a missing record keeps the board locked in GetCurrentState and
            /// SlotUpdateTick.
            /// </summary>
            const int kOrderBoardItemId = 6020000;
            /// <summary>
            /// Period of SlotUpdateTick, and also the window after readyTime in which
            /// NotifyOrderSlotReadyIfNecessary still counts a slot as newly ready, so a slot is
            /// reported on one tick rather than on every later one.
            /// </summary>
            const float kOrderBoardSlotRefreshInterval = 1f;

            const string kFeatureName = "OrderBoard";

            /// <summary>
            /// Local wrappers of the model's slot messages, indexed by slot id; PopTicketIntoSlot
            /// writes this list and the model's Slots at the same index so the two stay aligned.
            /// </summary>
            private List<AppOrderSlot> _slotList = new List<AppOrderSlot>();
            /// <summary>
            /// Rewards applied by the most recent completion of each slot, keyed by slot id and
            /// overwritten on each completion; read back through GetLootRewards.
            /// </summary>
            private Dictionary<int, List<IReward>> _slotLootRewards = new Dictionary<int, List<IReward>>();

            /// <summary>
            /// Local queue of tickets waiting to be placed; the first entry is the next order, and
            /// PopTicketIntoSlot removes it here and from the model together.
            /// </summary>
            private List<SingleOrderTicketMessage> _tickets = new List<SingleOrderTicketMessage>();
            /// <summary>
            /// Id of the last ticket taken from the model; MergeOrderBoardTicketList uses it to
            /// skip tickets already consumed when the local queue has run empty.
            /// </summary>
            private string _lastTicket = null;

            #region Events
            /// <summary>
            /// Each event starts with an empty handler so it can be raised with no subscribers and
            /// no null check; discard and submit are raised from PopTicketIntoSlot, speed-up from
            /// SpeedUpSlot.
            /// </summary>
            public event Action OrderboardHasDiscarded = () => { };
            public event Action OrderboardHasSpeedUp = () => { };
            public event Action OrderboardHasSubmitted = () => { };
            /// <summary>
            /// Static board-wide events: the state events are raised by NotifyStateChanges only
            /// when the state changes, and OrderBoardSlotBecameReady by the periodic slot tick.
            /// </summary>
            public static event Action<OrderBoardState> OrderBoardStateUpdated = (OrderBoardState a) => { };
            public static event Action<int> OrderBoardSlotBecameReady = (int a) => { };
            public static event Action OrderBoardReadyToProcess = () => { };
            public static event Action OrderBoardProcessingOrders = () => { };
            public static event Action OrderBoardDoneProcessing = () => { };
            public static event Action OrderBoardLocked = () => { };

            #endregion

            #region Lifecycle

            /// <summary>
            /// Subscribes to context, user and board changes, then starts the periodic tick;
            /// InvokeRepeating finds SlotUpdateTick by its name string, so renaming that method
            /// stops the tick without a compile error.
            /// </summary>
            private void Awake()
            {
                GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
                UserInfo.OnUserInfoChanged += HandleUserInfoChanged;
                BoardManager.OnInitialCellsAddedToBoard += HandleOnInitialCellsAddedToBoard;

                InvokeRepeating("SlotUpdateTick", 0, kOrderBoardSlotRefreshInterval);
            }

            /// <summary>
            /// Removes the same three handlers, since the static events would otherwise keep
            /// calling into this destroyed instance.
            /// </summary>
            protected override void OnDestroy()
            {
                GameContextController.OnGameContextUpdated -= HandleGameContextUpdated;
                UserInfo.OnUserInfoChanged -= HandleUserInfoChanged;
                BoardManager.OnInitialCellsAddedToBoard -= HandleOnInitialCellsAddedToBoard;

                base.OnDestroy();
            }
            #endregion

            #region Behavior

            /// <summary>
            /// Process order for the provided slot
            /// </summary>
            /// <param name="slotId">Slot identifier.</param>
            public bool CompleteSlot(int slotId)
            {
                // check pre-conditions
                if (!CanCompleteSlot(slotId))
                {
                    // Fails before anything is recorded, spent or awarded.
                    return false;
                }

                string hashStr = null;
                OrderBoardCompleteOrderChangeEventMessage ce = new OrderBoardCompleteOrderChangeEventMessage();
                // Must run before Initialize: it stamps the change event's time, builds the hash
                // passed in, and returns the loot counts; the rewards themselves are applied here
                // already.
                Dictionary<int, int> lootDrops = ApplyLoot(ce, slotId, out hashStr);
                // Reads the front ticket's id without removing it; CanCompleteSlot has already
                // ensured one is queued, and the id must be taken before PopTicketIntoSlot
                // consumes that ticket.
                string ticketId = GetNextTicketId();

                ce.Initialize(slotId, ticketId, lootDrops, hashStr);
                ChangeEventController.Instance.AddChangeEvent(ce);

                // Replaces the finished order with the next ticket under the submit cooldown,
                // which also raises OrderboardHasSubmitted.
                PopTicketIntoSlot(slotId, GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrderBoardSubmitSlotCooldown);

                EventManager.BroadcastEvent(CompleteOrderEvent.GetSharedEvent());
                // Runs last so the state is computed from the refilled slot.
                NotifyStateChanges();

                return true;
            }

            /// <summary>
            /// Completes the slot whatever its fulfilled counts, charging favor as priced by
            /// GetPartialCompleteFavorCost instead of requiring the items.
            /// </summary>
            public bool PartialCompleteSlot(int slotId)
            {
                // check pre-conditions
                if (!CanPartialCompleteSlot(slotId))
                {
                    return false;
                }
                string ticketId = GetNextTicketId();
                // Priced before PopTicketIntoSlot, because afterwards the slot holds the next
                // ticket's requirements and the cost would describe the wrong order.
                int favorCost = GetPartialCompleteFavorCost(slotId);
                string hashStr = null;
                OrderBoardCompletePartialOrderChangeEventMessage ce = new OrderBoardCompletePartialOrderChangeEventMessage();
                Dictionary<int, int> lootDrops = ApplyLoot(ce, slotId, out hashStr);

                ce.Initialize(slotId, ticketId, favorCost, lootDrops, hashStr);
                ChangeEventController.Instance.AddChangeEvent(ce);

                PopTicketIntoSlot(slotId, GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrderBoardSubmitSlotCooldown);
                // Spends the cost captured earlier; CanPartialCompleteSlot has already checked it
                // is affordable.
                CurrencyManager.Instance.SpendCurrency(favorCost, CurrencyType.FAVOR);

                EventManager.BroadcastEvent(CompleteOrderEvent.GetSharedEvent());
                NotifyStateChanges();

                return true;
            }

            /// <summary>
            /// True only when a ticket is queued to refill the slot and every requirement is
            /// fulfilled; a slot with no requirements passes. Indexes _slotList directly, so slotId
            /// must be a valid index.
            /// </summary>
            public bool CanCompleteSlot(int slotId)
            {
                if (!HasNextTicketId())
                {
                    return false;
                }

                List<AppOrderRequiredItem> requiredItems = _slotList[slotId].ItemRequirements;

                foreach (AppOrderRequiredItem item in requiredItems)
                {
                    if (item.FulfilledCount < item.RequiredCount)
                    {
                        return false;
                    }
                }
                
                return true;
            }

            /// <summary>
            /// Needs a queued ticket and enough favor for the partial cost; fulfilled counts are
            /// not checked here.
            /// </summary>
            public bool CanPartialCompleteSlot(int slotId)
            {
                if (!HasNextTicketId())
                {
                    return false;
                }
                return CurrencyManager.Instance.CheckIfUserCanAfford(GetPartialCompleteFavorCost(slotId), CurrencyType.FAVOR);
            }

            /// <summary>
            /// Favor shortfall for a partial completion, as reported by CurrencyManager.
            /// </summary>
            public int PartialCompleteSlotCurrencyMissing(int slotId)
            {
                return CurrencyManager.Instance.CurrencyMissing(GetPartialCompleteFavorCost(slotId), CurrencyType.FAVOR);
            }

            /// <summary>
            /// Stamps the change event with the current time, builds a hash by concatenating that
            /// time and the slot id (time 500 with slot 2 gives "5002"), picks loot for the user's
            /// level, applies every resulting reward, and returns how many times each loot drop id
            /// was picked.
            /// </summary>
            public Dictionary<int, int> ApplyLoot(IChangeEvent ce, int slotId, out string hashString) {
                //need to use the guts here for the time since FF changes effect the time via getter in GCE
                //might break things later on, but "has to" be done for consistency in FF case
                ce.ChangeEventMessage.time = TimeUtils.Now;
               
                //and the hash string
                hashString = string.Format("{0}{1}", ce.ChangeEventMessage.time, slotId);
                
                // apply rewards
                string lootEntryKey = GameContextModel<IntToStringDictionaryMessage, OrderBoardLootSchedule>.Instance
                                        .GetLootEntryKeyForLevel(GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level);
                List<ILootDrop> lootDrops = new List<ILootDrop>();
                // The loot entry key comes from the level schedule and the hash string is passed
                // along with it; the selected drops are written into lootDrops.
                LootManager.Instance.SelectLootForLootEntry(lootEntryKey, hashString, lootDrops);
                
                // Counts picks per drop id: drops with ids 7, 7 and 9 give {7: 2, 9: 1}. All
                // rewards are collected before any is applied.
                Dictionary<int, int> lootDropCounts = new Dictionary<int, int>();
                List<IReward> rewards = new List<IReward>();
                
                foreach (ILootDrop lootDrop in lootDrops)
                {
                    IRewardDescriptor rewardDescriptor = lootDrop.GetReward();
                    rewards.AddRequiredRange(RewardFactoryManager.GetFactory().MakeRewardsWithDescriptor(rewardDescriptor));
                    
                    int lootDropId = lootDrop.LootDropId;
                    int pickCount = 1;
                    
                    if (lootDropCounts.ContainsKey(lootDropId))
                    {
                        pickCount += lootDropCounts[lootDropId];
                    }
                    
                    lootDropCounts[lootDropId] = pickCount;
                }   
                
                // Applied only after every reward has been built from the descriptors.
                foreach (IReward reward in rewards)
                {
                    reward.Apply();
                }   
                // Replaces any rewards stored for this slot by an earlier completion.
                _slotLootRewards[slotId] = rewards; // this records all item as well as currency reward
                return lootDropCounts;
            }

            /// <summary>
            /// Ignore the task, the next one will take its place.
            /// </summary>
            /// <returns><c>true</c>, if ignore task was skiped, <c>false</c> otherwise.</returns>
            /// <param name="slotId">Slot identifier.</param>
            public bool DiscardSlot(int slotId)
            {
                // An empty id means no ticket is queued; GetNextTicketId has already asked for
                // more, and nothing is recorded.
                string ticketId = GetNextTicketId();
                if (string.IsNullOrEmpty(ticketId))
                {
                    return false;
                }
                IChangeEvent ce = new OrderBoardDiscardTicketChangeEventMessage(slotId, ticketId);
                ChangeEventController.Instance.AddChangeEvent(ce);
                
                // Discard cooldown; PopTicketIntoSlot recognises this value and raises
                // OrderboardHasDiscarded.
                PopTicketIntoSlot(slotId, GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrderBoardDiscardSlotCooldown);
                
                NotifyStateChanges();

                return true;
            }

            public bool SpeedUpSlot(int slotId)
            {
                // Cost depends on the remaining cooldown, so it is computed at the moment of the
                // call.
                int cost = GetFavorCostToSpeedUpSlot(slotId);

                // A false return from SpendCurrency is taken to mean nothing was spent, and the
                // method stops before recording anything.
                if(!CurrencyManager.Instance.SpendCurrency(cost, CurrencyType.FAVOR))
                {
                    return false;
                }

                IChangeEvent ce = new SpeedUpOrderBoardCooldownChangeEventMessage(slotId, cost);
                ChangeEventController.Instance.AddChangeEvent(ce);
                
                // Ending the cooldown now makes GetCurrentState and AddOrderItems treat the slot
                // as no longer cooling.
                GetOrderSlotForIndex(slotId).ReadyTime = TimeUtils.Now;
                OrderboardHasSpeedUp();
                NotifyStateChanges();

                return true;
            }

            public int SpeedUpSlotCurrencyMissing(int slotId)
            {
                return CurrencyManager.Instance.CurrencyMissing(GetFavorCostToSpeedUpSlot(slotId), CurrencyType.FAVOR);
            }

            /// <summary>
            /// Peeks at the front ticket's id. When the queue is empty it asks MakeRequest for a
            /// blocking fetch, which is throttled, and returns an empty string instead of null.
            /// </summary>
            private string GetNextTicketId()
            {
                if (!HasNextTicketId())
                {
                    // Diminishing returns for repeated requests for new tickets.
                    OrderBoardApiRequestObserver.MakeRequest(true);

                    return string.Empty;
                }

                return _tickets.GetFirst().id;
            }

            private bool HasNextTicketId()
            {
                // Treats a null first element as an empty queue.
                if (_tickets != null && _tickets.GetFirst() != null)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Pops the ticket into the given slot and resets the timer.
            /// New tasks don't have a cooldown time.
            /// </summary>
            /// <returns><c>ticket.id</c> if ticket is found.</returns>
            /// <param name="slotId">Slot identifier.</param>
            private string PopTicketIntoSlot(int slotId, long cooldown = 0)
            {
                // With no ticket queued, returns null and changes nothing; FillSlots uses that
                // null to stop adding slots.
                SingleOrderTicketMessage ticket = _tickets.GetFirst();

                if ( ticket == null)
                {
                    return null;
                }

                // Removed locally and from the model together; MergeOrderBoardTicketList relies on
                // the model's top ticket matching the local front.
                _tickets.RemoveAt(0);
                GameContextModel<OrderTicketListMessage,OrderTicketList>.Instance.PopTopTicket();
               
                SingleOrderSlotMessage message = new SingleOrderSlotMessage();
                message.id = slotId;
                message.name = ticket.name;
                // Both times start at now and readyTime is pushed out by the cooldown: now 1000
                // with cooldown 60 gives start 1000 and ready 1060. The default cooldown of 0
                // makes a new slot ready at once.
                message.startTime = message.readyTime = TimeUtils.Now;
                message.readyTime += cooldown;
                message.rewards = ticket.rewards;
                message.ticketInfos = ticket.itemRequirements;

                // An existing slot is replaced in place; otherwise the slot is appended, which
                // lands at slotId only when slotId equals the current count, as FillSlots calls
                // it.
                if (_slotList.Count > slotId)
                {
                    _slotList[slotId] = new AppOrderSlot(message, this);
                    GameContextModel<OrderSlotListMessage, OrderSlotList>.Instance.Slots[slotId] = message;
                }
                else
                {
                    _slotList.Add(new AppOrderSlot(message, this));
                    GameContextModel<OrderSlotListMessage, OrderSlotList>.Instance.AddSlot(message);
                }

                // Only make a blocking call if needed.
                if (_tickets.Count < GameContextModel<OrderTicketListMessage, OrderTicketList>.Instance.MinTickets)
                {
                    // The request is blocking only when one ticket or none is left: with
                    // MinTickets 5, a count of 1 asks blocking and a count of 3 asks non-blocking.
                    bool blocking = _tickets.Count <= 1;
                    OrderBoardApiRequestObserver.MakeRequest(blocking);
                }

                // The event is chosen by comparing cooldown values, so if both constants are equal
                // only OrderboardHasDiscarded is raised, and FillSlots' cooldown of 0 raises
                // neither unless a constant is 0.
                if (cooldown == GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrderBoardDiscardSlotCooldown)
                {
                    OrderboardHasDiscarded();
                }
                else if (cooldown == GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrderBoardSubmitSlotCooldown)
                {
                    OrderboardHasSubmitted();
                }

                return ticket.id;
            }

            public AppOrderSlot GetNextTicket(int slotId)
            {
                return null;
            }

            public int GetSlotCount()
            {
                return _slotList.Count;
            }

            /// <summary>
            /// Returns null for an index past the end of the slot list.
            /// </summary>
            public AppOrderSlot GetOrderSlotForIndex(int index)
            {
                if (_slotList.Count <= index || _slotList.Count == 0)
                {
                    return null;
                }

                return _slotList[index];
            }

            /// <summary>
            /// Positive while the slot is cooling down; zero or negative once it is ready.
            /// </summary>
            public long GetCooldownForSlot(int slotId)
            {
                return GetOrderSlotForIndex(slotId).ReadyTime - TimeUtils.Now;
            }

            /// <summary>
            /// Returns a fresh empty list when the slot has never been completed.
            /// </summary>
            public List<IReward> GetLootRewards(int slotId)
            {
                if (!_slotLootRewards.ContainsKey(slotId))
                {
                    return new List<IReward>();
                }

                return _slotLootRewards[slotId];
            }

            /// <summary>
            /// Locked when the board item is missing or the user is below its MinLevel; Idle when
            /// every slot is cooling; Boxing when no uncooled slot can be completed; Finished
            /// otherwise. Because CanCompleteSlot also needs a queued ticket, a fully filled slot
            /// counts as ready only while a ticket is available. With three slots, one cooling and
            /// two still missing items, the result is Boxing.
            /// </summary>
            public OrderBoardState GetCurrentState()
            {
                // Early out for locked orderboards.
                AppItemMessage itemMessage = OrderBoardItemMessage;
                if (itemMessage == null || GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level < itemMessage.MinLevel)
                {
                    return OrderBoardState.Locked;
                }
                
                int cooling = 0;
                int ready = 0;

                foreach (AppOrderSlot slot in _slotList)
                {
                    if (slot.ReadyTime > TimeUtils.Now)
                    {
                        cooling++;
                    }
                    else if (CanCompleteSlot(slot.Id))
                    {
                        ready++;
                    }
                }

                // With no slots at all, 0 equals 0 and the board reports Idle.
                if (cooling == _slotList.Count)
                {
                    return OrderBoardState.Idle;
                }
                else if (ready == 0)
                {
                    return OrderBoardState.Boxing;
                }

                return OrderBoardState.Finished;
            }
            #endregion

            #region Update Game State
            /// <summary>
            /// Starts as INVALID so the first NotifyStateChanges always raises its events.
            /// </summary>
            private OrderBoardState _prevState = OrderBoardState.INVALID;

            /// <summary>
            /// Looked up on every access; null when the item is not in the item dictionary.
            /// </summary>
            AppItemMessage OrderBoardItemMessage
            {
                get
                {
                    return GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(kOrderBoardItemId);
                }
            }

            /// <summary>
            /// Forgets the last state so the next NotifyStateChanges raises its events even if the
            /// state has not changed.
            /// </summary>
            private void ResetOrderBoardState()
            {
                _prevState = OrderBoardState.INVALID;
            }

            /// <summary>
            /// Recomputes the state and, only when it differs from the last one, raises the event
            /// for that state and then OrderBoardStateUpdated.
            /// </summary>
            private void NotifyStateChanges()
            {
                OrderBoardState currentState = GetCurrentState();
                
                if (_prevState == currentState)
                {
                    return;
                }

                _prevState = currentState;
                
                switch (currentState)
                {
                    case OrderBoardState.Idle: OrderBoardReadyToProcess(); break;
                    case OrderBoardState.Boxing: OrderBoardProcessingOrders(); break;
                    case OrderBoardState.Finished: OrderBoardDoneProcessing(); break;
                    case OrderBoardState.Locked: OrderBoardLocked(); break;
                    default: break;
                }

                OrderBoardStateUpdated(currentState);
            }

            /// <summary>
            /// Runs once per interval from Awake; does nothing while the board is locked or the
            /// model has no slots.
            /// </summary>
            private void SlotUpdateTick()
            {
                // Bail early for locked orderboards.
                if (OrderBoardItemMessage == null || GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level < OrderBoardItemMessage.MinLevel)
                {
                    return;
                }

                if (GameContextModel<OrderSlotListMessage, OrderSlotList>.Instance.Slots == null)
                {
                    return;
                }

                if (OrderBoardItemMessage == null)
                {
                    return;
                }

                SingleOrderSlotMessage[] orderSlotMessages = GameContextModel<OrderSlotListMessage, OrderSlotList>.Instance.Slots;
                for (int i = 0; i < GameContextModel<OrderSlotListMessage, OrderSlotList>.Instance.Slots.Length; ++i)
                {
                    NotifyOrderSlotReadyIfNecessary(orderSlotMessages[i]);
                }
            }

            /// <summary>
            /// Fires only on the tick that falls inside the interval after readyTime: with interval
            /// 1 and readyTime 100, Now 99 is not ready, Now 100 notifies, and Now 101 gives a
            /// difference of 1 and is skipped.
            /// </summary>
            private void NotifyOrderSlotReadyIfNecessary(SingleOrderSlotMessage slotMessage)
            {
                // Not ready yet.
                if (slotMessage.readyTime > TimeUtils.Now)
                {
                    return;
                }
                
                // Not within the Tick Time
                if ((TimeUtils.Now - slotMessage.readyTime) >= kOrderBoardSlotRefreshInterval)
                {
                    return;
                }
                
                OrderBoardSlotBecameReady(slotMessage.id);
                NotifyStateChanges();
            }
            #endregion
            
            #region Response Handlers

            /// <summary>
            /// Sends the ticket refresh request and handles its reply; the throttle time is static
            /// and shared by every request.
            /// </summary>
            class OrderBoardApiRequestObserver : IAPIRequestObserver
            {
                /// <summary>
                /// Minimum gap, in TimeUtils.UnixTime units, between two requests.
                /// </summary>
                const long _timeout = 5;
                
                private bool _blocking = false;
                
                private OrderBoardApiRequestObserver(bool blocking)
                {
                    _blocking = blocking;
                }
                
                private static long _lastRequest = 0;
    
                /// <summary>
                /// Returns whether a request went out. It is sent only when more than _timeout has
                /// passed since the last one and blocking is true, in which case the processing
                /// dialog is shown and the send time recorded. With the last request at 100, a call
                /// at 103 returns false and one at 106 sends.
                /// </summary>
                public static bool MakeRequest(bool blocking)
                {
                    long currentTime = TimeUtils.UnixTime;

                    if ((currentTime - _lastRequest) > _timeout)
                    {
                        if (!blocking)
                        {
                            return false;
                        }
                        
                        StormAPI.Instance.PerformRequest<OrderBoardUpdateTicketsMessage>(new OrderBoardUpdateTicketsMessage(blocking), new OrderBoardApiRequestObserver(blocking));
                        if (blocking)
                        {
                            ProcessingViewController.Present(new ProcessingViewController("ProcessingViewDialog"), ViewPresentation.Immediate);
                        }

                        _lastRequest = currentTime;
                        return true;
                    }
                    
                    return false;
                }

                #region IAPIRequestObserver implementation
                
                /// <summary>
                /// A blocking request fills the slots and closes the processing dialog on success;
                /// clearing the flag makes a repeated callback do nothing.
                /// </summary>
                public void OnAPIRequestSuccess(IAPIRequest request, ResponseMessage response)
                {
                    if (_blocking)
                    {
                        OrderBoardManager.Instance.FillSlots();
                        ProcessingViewController.Dismiss();
                        _blocking = false;
                    }               
                }
                /// <summary>
                /// On error only the dialog is closed; no retry is made here.
                /// </summary>
                public void OnAPIRequestError(IAPIRequest request, ResponseMessage response)
                {
                    if (_blocking)
                    {
                        ProcessingViewController.Dismiss();
                        _blocking = false;
                    }
                }
                
                #endregion
            }
            #endregion
            
            #region Update Local State
            /// <summary>
            /// Slots are rebuilt from the model before tickets are merged, so each FillSlots call
            /// starts from the model's current slot count.
            /// </summary>
            public void HandleGameContextUpdated(Dictionary<string, object> gameContextData)
            {
                if (ShouldUpdateOrderBoardSlotList(gameContextData))
                {
                    SingleOrderSlotMessage[] messages = GameContextModel<OrderSlotListMessage, OrderSlotList>.Instance.Slots;
                    if (messages == null)
                    {
                        return;
                    }

                    // Replaces the local list wholesale, dropping any AppOrderSlot objects built
                    // earlier.
                    _slotList = new List<AppOrderSlot>();
                    foreach (SingleOrderSlotMessage slot in messages)
                    {
                        AppOrderSlot appSlot = new AppOrderSlot(slot, this);
                        _slotList.Add(appSlot);
                    }

                    FillSlots();
                 }

                if (ShouldUpdateOrderBoardTicketList(gameContextData))
                {
                    MergeOrderBoardTicketList();

                    FillSlots();
                }
            }

            /// <summary>
            /// True when the update carries the ticket list, or when the local queue's size differs
            /// from the model's.
            /// </summary>
            bool ShouldUpdateOrderBoardTicketList(Dictionary<string, object> gameContextData)
            {
                if (gameContextData.ContainsKey("OrderBoardTicketList"))
                {
                    return true;
                }
                return _tickets.Count != GameContextModel<OrderTicketListMessage, OrderTicketList>.Instance.GetTickets().Count;
            }

            /// <summary>
            /// True when the update carries the slot list, or when the model has no slots or a
            /// different count from the local list.
            /// </summary>
            bool ShouldUpdateOrderBoardSlotList(Dictionary<string, object> gameContextData)
            {
                if (gameContextData.ContainsKey("OrderBoardSlotList"))
                {
                    return true;
                }
                return GameContextModel<OrderSlotListMessage, OrderSlotList>.Instance.Slots == null || GameContextModel<OrderSlotListMessage, OrderSlotList>.Instance.Slots.Length != _slotList.Count;
            }

            //Merge the current list of tickets in GCE with our existing list by removing ticketIDs that already exist
            void MergeOrderBoardTicketList()
            {
                // On the first merge _lastTicket is null, so the whole model list is taken as it
                // is.
                if (_lastTicket != null)
                {
                    // With tickets still queued locally, model tickets ahead of the local front
                    // are dropped so the model starts at the current front; the local queue is
                    // then rebuilt from the model.
                    if (_tickets.Count > 0)
                    {
                        while (GameContextModel<OrderTicketListMessage, OrderTicketList>.Instance.PeekTopTicket() != _tickets.GetFirst().id)
                        {
                            GameContextModel<OrderTicketListMessage, OrderTicketList>.Instance.PopTopTicket();
                            if (!GameContextModel<OrderTicketListMessage, OrderTicketList>.Instance.HasTickets())
                            {
                                break;
                            }
                        }
                        _tickets.Clear();
                    }
                    else
                    {
                        // With the local queue empty, every model ticket up to and including
                        // _lastTicket has already been used, so they are dropped: model [a, b, c,
                        // d] with _lastTicket b leaves c and d to append.
                        while (GameContextModel<OrderTicketListMessage, OrderTicketList>.Instance.PeekTopTicket() != _lastTicket)
                        {
                            GameContextModel<OrderTicketListMessage, OrderTicketList>.Instance.PopTopTicket();
                            if (!GameContextModel<OrderTicketListMessage, OrderTicketList>.Instance.HasTickets())
                            {
                                break;
                            }
                        }
                        if (GameContextModel<OrderTicketListMessage, OrderTicketList>.Instance.HasTickets())
                        {
                            GameContextModel<OrderTicketListMessage, OrderTicketList>.Instance.PopTopTicket();
                        }
                    }
                }
                // Appends whatever the model holds after the popping above.
                foreach (SingleOrderTicketMessage ticket in GameContextModel<OrderTicketListMessage, OrderTicketList>.Instance.GetTickets())
                {
                    _tickets.Add(ticket);
                }
                // Remembers the newest ticket id for the next merge.
                if (_tickets.GetLast() != null)
                {
                    _lastTicket = _tickets.GetLast().id;
                }
            }

            public void HandleUserInfoChanged(UserInfo.UserInfoKeyType type)
            {
                // Only level changes matter; reaching exactly MinLevel unlocks the board and asks
                // for tickets with a blocking request.
                if (type == UserInfo.UserInfoKeyType.Level)
                {
                    AppItemMessage itemMessage = OrderBoardItemMessage;
                    if (itemMessage != null && GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level == itemMessage.MinLevel)
                    {
                        OrderBoardApiRequestObserver.MakeRequest(true);
                    }

                    // Runs on every level change, since the slot schedule can give a higher level
                    // more slots.
                    FillSlots();
                }
            }
            #endregion

            #region Local State Helpers

            /// <summary>
            /// Adds slots from the current count up to the level's scheduled count, each with the
            /// next ticket and no cooldown, recording an add-slot change event per new slot and
            /// stopping at the first empty queue. With 2 slots, a schedule of 4 and one ticket,
            /// slot 2 is added and slot 3 is not.
            /// </summary>
            private void FillSlots()
            {
                // Calculate number of slots that should be populated.
                int count = GameContextModel<OrderSlotScheduleDictionaryMessage, OrderSlotSchedule>.Instance
                                .GetDataForLevel(GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level);

                // In progress orders take precedence... if we wait until all ready, new ones won't appear until everything is complete
                bool foundSlotForNewMessage = true;
                for (int i = _slotList.Count; i < count; i++)
                {
                    string ticketId = PopTicketIntoSlot(i);

                    foundSlotForNewMessage = (ticketId != null);

                    if (foundSlotForNewMessage)
                    {
                        IChangeEvent ce = new OrderBoardAddSlotChangeEventMessage(i, ticketId);
                        ChangeEventController.Instance.AddChangeEvent(ce);
                    }
                    else
                    {
                        break;
                    }
                }

                NotifyStateChanges();
            }
            #endregion

            #region Event Handling

            /// <summary>
            /// Resetting first makes listeners receive the current state after the board's initial
            /// cells are added, even if it has not changed.
            /// </summary>
            private void HandleOnInitialCellsAddedToBoard(List<Cell> cells)
            {
                ResetOrderBoardState();
                NotifyStateChanges();
            }

            #endregion
            
            #region Item Utility
            
            /// <summary>
            /// Spreads count over slots that are not cooling, in index order, filling only the
            /// first matching requirement in each slot, and returns what is left. With 5 items, a
            /// slot needing 3 with 1 fulfilled takes 2, and a next slot needing 4 takes the
            /// remaining 3, returning 0.
            /// </summary>
            public int AddOrderItems(int itemId, int count)
            {
                for (int i = 0; i < GetSlotCount(); ++i)
                {
                    AppOrderSlot orderSlot = GetOrderSlotForIndex(i);

                    if (orderSlot.ReadyTime > TimeUtils.Now)
                    {
                        continue;
                    }

                    foreach(AppOrderRequiredItem requiredItem in orderSlot.ItemRequirements)
                    {
                        // Add to this item count
                        if (requiredItem.ItemId == itemId)
                        {
                            if (count > (requiredItem.RequiredCount - requiredItem.FulfilledCount))
                            {
                                count -= (requiredItem.RequiredCount - requiredItem.FulfilledCount);
                                requiredItem.FulfilledCount = requiredItem.RequiredCount;
                            }
                            else
                            {
                                requiredItem.FulfilledCount += count;
                                count = 0;
                            }

                            // State is re-checked only when a requirement becomes complete.
                            if (requiredItem.FulfilledCount >= requiredItem.RequiredCount)
                            {
                                NotifyStateChanges();
                            }
                            break;
                        }
                    }

                    if(count <= 0)
                    {
                        break;
                    }
                }

                return count;
            }

            /// <summary>
            /// True when the item's base quantity is no more than the outstanding demand for it
            /// across ready slots: quantity 2 against 3 outstanding gives true; an unknown item
            /// gives false.
            /// </summary>
            public bool CanOrderBoardConsumeServing(int itemId)
            {
                IItemMessage message = 
                    GameContextModel<ItemDictionaryMessage, ItemList>.Instance.LoadById(itemId);

                return (message != null &&
                        message.BaseItem.GetQuantity() <= GetCountConsumedByOrderBoard(itemId));
            }
            
            /// <summary>
            /// Sums required minus fulfilled for the first matching requirement in each slot whose
            /// cooldown has ended.
            /// </summary>
            public int GetCountConsumedByOrderBoard(int itemId)
            {
                int count = 0;

                for (int i = 0; i < GetSlotCount(); ++i)
                {
                    if (GetCooldownForSlot(i) > 0)
                    {
                        continue;
                    }
                    
                    AppOrderSlot orderSlot = GetOrderSlotForIndex(i);
                    
                    foreach(AppOrderRequiredItem requiredItem in orderSlot.ItemRequirements)
                    {
                        if (requiredItem.ItemId == itemId)
                        {
                            count += (requiredItem.RequiredCount - requiredItem.FulfilledCount);
                            break;
                        }
                    }
                }
                
                return count;                
            }
            #endregion
            
            #region Currency Utility
            /// <summary>
            /// Prorates the slot's base speed-up cost using the full cooldown (ready minus start)
            /// and the time still remaining: start 1000, ready 1060 and now 1030 pass 60 and 30.
            /// </summary>
            public int GetFavorCostToSpeedUpSlot(int slotId)
            {
                AppOrderSlot slot = GetOrderSlotForIndex(slotId);
                return CurrencyConverterFactory.GetFactory()
                        .ProratedFertilizeCost((int)(slot.ReadyTime - slot.StartTime), slot.BaseFavorSpeedupCost, (int)GetCooldownForSlot(slot.Id), 1);
            }

            /// <summary>
            /// Sums, over each unfulfilled requirement, the first visible craft's fertilize cost
            /// plus the parts' favor cost scaled by how many crafts the missing amount needs.
            /// Missing 3 of a product made 2 at a time gives 1.5 crafts; with parts costing 10 and
            /// a craft cost of 4 that adds 4 + 15 = 19. The scaled part is truncated, so 1 of 3
            /// with parts costing 10 adds 3. Requirements with no visible craft or no product item
            /// record add nothing.
            /// </summary>
            public int GetPartialCompleteFavorCost(int slotId)
            {
                AppOrderSlot orderSlot = _slotList[slotId];
                int fertilizeCost = 0;
                foreach(AppOrderRequiredItem requiredItem in orderSlot.ItemRequirements)
                {
                    if (requiredItem.FulfilledCount >= requiredItem.RequiredCount)
                        continue;
                    
                    List<AppCraftMessage> crafts = GameContextModel<CraftDictionaryMessage,AppCraftList>.Instance.GetCraftsWithResult(requiredItem.ItemId);
                    // Hidden crafts are never used for pricing.
                    crafts.RemoveAll(acm => acm.isHidden);

                    if (crafts.Count == 0)
                        continue;
                    
                    AppCraftMessage firstCraft = crafts[0];
                    int partsFertilizeCost = 0;
                    List<CraftPartMessage> craftParts = firstCraft.BaseCraft.parts;
                    foreach (CraftPartMessage part in craftParts)
                    {
                        ConstructablePart constructablePart = 
                            ConstructablePartFactory.GetFactory().MakeConstructablePart(part.itemId, part.quantity);
                        
                        ICellBoardItemMessage cbim = 
                            GameContextModel<ItemDictionaryMessage, CellBoardItemList>.Instance.LoadById(constructablePart.PartId);
                        
                        // Each part's favor cost times the quantity the craft needs of it.
                        partsFertilizeCost += cbim.CellBoardItem.favorCost * constructablePart.QuantityNeeded;
                    }
                    
                    AppItemMessage aim = 
                        GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(firstCraft.BaseCraft.product.itemId);
                    
                    if (aim == null)
                        continue;
                    
                    float piecesCrafted = ((float)(requiredItem.RequiredCount - requiredItem.FulfilledCount)) / ((float)aim.BaseItem.GetQuantity());
                    fertilizeCost += (firstCraft.BaseCraft.fertilizeCost + (int)(piecesCrafted * partsFertilizeCost));
                }
                return fertilizeCost;
            }
            #endregion
        }
    }
}
