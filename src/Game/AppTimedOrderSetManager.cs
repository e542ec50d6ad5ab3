/*
 * Runs the timed order set: it turns the order messages in the shared game context into order
 * objects, drives the cooldown and expiry timers, takes item servings and favor payments toward
 * the orders, and pays out loot when the set is done. Initialize runs on Awake when data is
 * already there, when a context update carries "TimedOrderList", and after each successful server
 * request. Most timing state (Cooldown, Timeout, StartTime) lives on the shared OrdersetEntity, so
 * writes here change what every other reader sees. Server requests all go through the nested
 * observer, which limits how often they are sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.GameContext;
using Belsavel.Core.ChangeEvents;
using Belsavel.Crafting;
using Belsavel.Currency;
using Belsavel.Events;
using Belsavel.Game.ChangeEvents;
using Belsavel.Game.TimedOrderset;
using Belsavel.Items;
using Belsavel.Loot;
using Belsavel.Rewards;

namespace Belsavel.Game {
  [Serializable()]
  public class AppTimedOrdersetManager : Singleton<AppTimedOrdersetManager>
  {
    /// <summary>
    /// Order objects built from the current context by Initialize; every lookup, cost and fulfil
    /// method works on this list, not on the raw messages.
    /// </summary>
    [SerializeField] private List<IAppTimedOrder> _orders;
    /// <summary>
    /// Rewards from the last ApplyLoot call, kept so the completion screen can read them through
    /// GetLootRewards.
    /// </summary>
    [SerializeField] private List<IReward> _rewardList;

    /// <summary>
    /// Both events start with an empty delegate, so they can be raised with no subscribers without
    /// a null check.
    /// </summary>
    public static event Action OnOrderSetRefreshed = delegate { };
    public static event Action OnOrderSetTimerRefreshed = delegate { };
    
    private static string kFeatureName = "AppTimedOrdersetManager";
    /// <summary>
    /// Item id of the order board, read once from the app constants when the object is built and
    /// used to find the board's unlock level.
    /// </summary>
    private int kTimedOrderBoardItemId = GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrdersetItemId;
    
    public AppTimedOrdersetManager()
    {
    }
    
    private AppItemMessage TimedOrderBoardItemMessage
    {
      get { return GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(kTimedOrderBoardItemId); }
    }
    
    /// <summary>
    /// Initializes right away if the model already has data, which covers data that arrived before
    /// this subscription.
    /// </summary>
    public void Awake() {
      GameContextController.OnGameContextUpdated += new GameContextController.GameContextUpdatedCallback(HandleGameContextUpdated);
      UserInfo.OnUserInfoChanged += HandleUserInfoChanged;
      if (GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.HasData())
      {
        Initialize();
      }
    }
    
    public void OnDestroy() {
      // A new delegate for the same instance method compares equal, so this removes the handler
      // added in Awake.
      GameContextController.OnGameContextUpdated -= new GameContextController.GameContextUpdatedCallback(HandleGameContextUpdated);
      UserInfo.OnUserInfoChanged -= HandleUserInfoChanged;
    }
    
    /// <summary>
    /// Only rebuilds when the update contains the order list, so unrelated context updates leave
    /// the current timers running.
    /// </summary>
    public void HandleGameContextUpdated(Dictionary<string, object> gameContextData) {
      if (gameContextData.ContainsKey("TimedOrderList"))
      {
        Initialize();  
      }
    }
    
    /// <summary>
    /// Rebuilds the order list from the context and restarts the timers from scratch.
    /// </summary>
    private void Initialize()
    {
      _orders = new List<IAppTimedOrder>(6);
      List<AppTimedOrderMessage> orders = GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.Orders;
      // Stops the old cooldown and expiry loops first, so a repeated refresh does not leave two
      // loops racing on the same deadline.
      StopAllCoroutines();
      // With no orders, _orders stays empty and no timer starts, but listeners are still
      // notified.
      if(null != orders && orders.Count > 0) 
      {
        for (int i = 0; i < orders.Count; i += 1)
        {
          _orders.Add(new AppTimedOrder(orders[i]));
        }
        if (IsOnCooldown()) 
        {
          // Started by name because only a coroutine started by name can be stopped by name, as
          // SpeedUpCooldown does.
          StartCoroutine("FinishCooldownCoroutine");
        }
        StartCoroutine(ExpireCoroutine());
      }

      OnOrderSetRefreshed();
    }

    /// <summary>
    /// Polls until Cooldown has passed, then queues a start-order-set change event once and ends.
    /// </summary>
    public IEnumerator FinishCooldownCoroutine() 
    {
      // non-linear waiting loop to ensure time accuracy after backgrounding the application
      while (true) 
      {
        if (GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.OrdersetEntity.Cooldown < TimeUtils.Now)
        {
          ChangeEventController.Instance.AddChangeEvent(new TimedOrderStartOrderSetChangeEventMessage());
          yield break;
        }

        // Each wait is the time left, capped at 10 and never negative. With 25 left it waits 10,
        // 10 and then 5, and then waits 0 (one frame) until Now is past Cooldown.
        float WaitAmount = Mathf.Min (10.0f, Mathf.Max((float)(GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.OrdersetEntity.Cooldown - TimeUtils.Now), 0.0f));
        yield return new WaitForSeconds(WaitAmount);
      }
    }

    /// <summary>
    /// Polls until Timeout has passed, then expires the set: it queues the expire event, clears the
    /// orders in the model, starts a cooldown, asks the server for a new set and tells listeners.
    /// </summary>
    public IEnumerator ExpireCoroutine() 
    {
      // non-linear waiting loop to ensure time accuracy after backgrounding the application
      while (true) 
      {
        if (GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.OrdersetEntity.Timeout < TimeUtils.Now)
        {
          ChangeEventController.Instance.AddChangeEvent(new TimedOrderExpireOrderSetChangeEventMessage());

          GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.Orderset.orders.Clear();
          // The new cooldown length is the OrdersetTimeout constant, counted from now.
          GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.OrdersetEntity.Cooldown = TimeUtils.Now + GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrdersetTimeout;

          // This request may be refused by the throttle in the observer; the local clear and
          // cooldown still apply.
          TimedOrderApiRequestObserver.MakeRequest();

          OnOrderSetRefreshed();
          
          yield break;
        }

        float WaitAmount = Mathf.Min (10.0f, Mathf.Max((float)(GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.OrdersetEntity.Timeout - TimeUtils.Now), 0.0f));
        yield return new WaitForSeconds(WaitAmount);
      }
    }
		
		    public List<IAppTimedOrder> GetCurrentOrders()
    {
      return _orders;
    }
    
    public long GetExpireTime() 
    {
      return GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.OrdersetEntity.Timeout;
    }
    
    public bool IsExpired() 
    {
      // Counts as expired at the exact deadline, while ExpireCoroutine waits until Now is strictly
      // past it.
      return GetExpireTime() <= TimeUtils.Now;
    }
    
    public bool IsOrderSetReady()
    {
      // Ready means the context holds a non-empty order list, whatever the state of the local
      // _orders list.
      return GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.Orderset.orders != null && !GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.Orderset.orders.IsEmpty();
    }
		
    /// <summary>
    /// Passes the full cooldown span (Cooldown minus StartTime), the constant base cost and the
    /// seconds still left to the converter, which prorates the price.
    /// </summary>
    public int GetFavorCostToSpeedUpCooldown()
    {
      int CooldownDuration = (int)(GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.OrdersetEntity.Cooldown - GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.OrdersetEntity.StartTime);
      return CurrencyConverterFactory.GetFactory().ProratedFertilizeCost(
        CooldownDuration,
        GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrdersetCooldownFavorCost,
        (int)CooldownTimeLeft(),
        1
      );
    }
    
    /// <summary>
    /// Goes negative once the deadline has passed.
    /// </summary>
    public long TimeLeft
    {
      get
      {
        return GetExpireTime() - TimeUtils.Now;
      }
    }

    /// <summary>
    /// True only when every requirement of every order has exactly its required count; an empty
    /// order list counts as complete.
    /// </summary>
    public bool IsComplete()
    {
      for (int o = 0; o < _orders.Count; o++)
      {
        List<ItemRequirement> ItemRequirements = _orders[o].GetRequirements();
        for (int i = 0; i < ItemRequirements.Count; i++)
        {
          if (ItemRequirements[i].GetFulfilledCount() != ItemRequirements[i].GetRequiredCount())
          {
            return false;
          }
        }
      }
      return true;
    }

    public bool IsOnCooldown()
    {
      return TimeUtils.Now < GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.OrdersetEntity.Cooldown;
    }
    
    /// <summary>
    /// Negative once the cooldown is over; GetFavorCostToSpeedUpCooldown casts this to int.
    /// </summary>
    public long CooldownTimeLeft()
    {
      return GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.OrdersetEntity.Cooldown - TimeUtils.Now;
    }

    /// <summary>
    /// Returns true when no request is needed, otherwise whether the throttled request was actually
    /// sent.
    /// </summary>
    public bool RequestNewTimedOrderSetIfNecessary()
    {
      if (IsExpired())
      {
        return TimedOrderApiRequestObserver.MakeRequest();
      }
      return true;
    }
    
    public void StartOrderset()
    {
      ChangeEventController.Instance.AddChangeEvent(new TimedOrderStartOrderSetChangeEventMessage());
      SetTimedOrdersetTimer();
    }

    /// <summary>
    /// Does nothing and returns false unless all requirements are met. Loot is applied first so the
    /// change event carries the drops and the same time string used to pick them. The timers are
    /// then stopped, a new set is requested, and the model orders are cleared with a new cooldown.
    /// </summary>
    public bool CompleteOrderSet() 
    {
      if (!IsComplete()) 
      {
        return false;
      }
      TimedOrderCompleteOrdersetChangeEventMessage ce = new TimedOrderCompleteOrdersetChangeEventMessage();
      string hashString = null;
      Dictionary<int, int> lootDropDictionary = ApplyLoot(ce, out hashString);
      ce.Initialize(lootDropDictionary, hashString);
      ChangeEventController.Instance.AddChangeEvent(ce);

      EventManager.BroadcastEvent(new TimedOrdersetCompleteOrdersetEvent());

      StopAllCoroutines();
      TimedOrderApiRequestObserver.MakeRequest();

      GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.Orderset.orders.Clear();
      GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.OrdersetEntity.Cooldown = TimeUtils.Now + GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrdersetTimeout;
      
      return true;
    }

    /// <summary>
    /// Offers servings of one item to each matching requirement in order and returns the servings
    /// left over. While the set is expired or on cooldown nothing is used and the full amount comes
    /// back.
    /// </summary>
    public int FulfillRequirement(int itemId, int servings)
    {
      if (IsExpired() || IsOnCooldown())
      {
        return servings;
      }
      int servingsRemaining = servings;
      for (int o = 0; o < _orders.Count; o++)
      {
        // Captured before filling, so the order event is sent only when this call moves the order
        // to fulfilled.
        bool wasFulfilled = _orders[o].IsFulfilled;
        
        List<ItemRequirement> ItemRequirements = _orders[o].GetRequirements();
        for (int i = 0; i < ItemRequirements.Count; i++)
        {
          if (ItemRequirements[i].ItemId == itemId)
          {
            // Fulfill returns the servings it did not use, and that remainder is passed on to the
            // next match.
            servingsRemaining = ItemRequirements[i].Fulfill(servingsRemaining);
            if (servingsRemaining <= 0)
            {
              break;
            }
          }
        }
        if (!wasFulfilled && _orders[o].IsFulfilled)
        {
          EventManager.BroadcastEvent(new TimedOrdersetCompleteOrderEvent());
        }
      }
      return servingsRemaining;
    }
    
    /// <summary>
    /// Adds up the favor cost of each order before filling it, because a fulfilled order prices at
    /// 0. It then tops up every requirement by its missing count and queues one change event with
    /// the total.
    /// </summary>
    private bool FulfillAllRequirements()
    {
      int speedupCost = 0;
      for (int o = 0; o < _orders.Count; o++)
      {
        speedupCost += GetFavorSpeedupCostForOrder(_orders[o].Key);
        List<ItemRequirement> ItemRequirements = _orders[o].GetRequirements();
        if (!_orders[o].IsFulfilled)
        {
          // Sent only for orders that were not yet fulfilled, so each completion is announced
          // once.
          EventManager.BroadcastEvent(new TimedOrdersetCompleteOrderEvent());
        }

        for (int i = 0; i < ItemRequirements.Count; i++)
        {
          int missingCount = ItemRequirements[i].GetRequiredCount() - ItemRequirements[i].GetFulfilledCount();
          ItemRequirements[i].Fulfill(missingCount);
        }
      }
      ChangeEventController.Instance.AddChangeEvent(new TimedOrderCompleteOrdersetWithFavorChangeEventMessage(speedupCost));
      return true;
    }
    
    /// <summary>
    /// Setting Cooldown to now ends any cooldown at once, so IsOnCooldown turns false, and the set
    /// gets a fresh window of OrdersetTimeout.
    /// </summary>
    private void SetTimedOrdersetTimer()
    {
      GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.OrdersetEntity.Cooldown = TimeUtils.Now;
      GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.OrdersetEntity.Timeout = TimeUtils.Now + GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrdersetTimeout;
      OnOrderSetTimerRefreshed();
    }

    /// <summary>
    /// Returns false with no charge when there is no cooldown. When the payment succeeds, the timer
    /// is reset and the named cooldown loop is stopped, so that loop cannot also queue a start
    /// event later.
    /// </summary>
    public bool SpeedUpCooldown()
    {
      if(!IsOnCooldown())
      {
        return false;
      }

      int cost = GetFavorCostToSpeedUpCooldown();
      bool result = CurrencyManager.Instance.SpendCurrency(cost, CurrencyType.Favor);
      if(result)
      {
        SetTimedOrdersetTimer();
        ChangeEventController.Instance.AddChangeEvent(new TimedOrderSpeedUpCooldownWithFavorChangeEventMessage(cost));
        StopCoroutine("FinishCooldownCoroutine");
      }
    
      return result;
    }
		
	  public IAppTimedOrder GetTimedOrderByKey(string key)
    {
      foreach(IAppTimedOrder order in _orders)
      {
        if (order.Key == key) 
        {  
          return order;
        }
      }

      // Returns null for a key with no order.
      return null;
    }

    public List<IReward> GetLootRewards()
    {
      return _rewardList; 
    }
    
    public List<string> GetLootRewardIcons()
    {
      return GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.Orderset.lootRewardIcons;
    }

    public int GetPrizeShopCategoryIndex()
    {
      return GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrderSetPrizeShopCategoryIndex;
    }

    public bool RefreshOrderSet() 
    {
      return false;
    }

    /// <summary>
    /// Picks loot for the set's loot entry, using the change event's time string as the selection
    /// key, and returns a count per loot drop id. For drops with ids 7, 7 and 3 it returns {7: 2,
    /// 3: 1}. Rewards are applied only after every drop has been turned into rewards.
    /// </summary>
    public Dictionary<int, int> ApplyLoot(IChangeEvent ce, out string hashString)
    {
      
      AppTimedOrderset orderset = GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance;
      ce.ChangeEventMessage.time = TimeUtils.Now;
      // The same string goes back through the out parameter, so the change event records the key
      // its loot was picked with.
      hashString = ce.ChangeEventMessage.time.ToString();
      string lootEntry = orderset.OrdersetEntity.LootEntryKey;
      List<ILootDrop> loot = new List<ILootDrop>();

      LootManager.Instance.SelectLootForLootEntry(lootEntry, hashString, loot);
      Dictionary<int, int> lootDropDictionary = new Dictionary<int, int>();
      List<Belsavel.Rewards.IReward>  rewardList = new List<Belsavel.Rewards.IReward>();
      foreach (ILootDrop drop in loot)
      {
        // Parsing the rewards
        IRewardDescriptor rewardModel = drop.GetReward();
        rewardList.AddRequiredRange(Belsavel.Rewards.RewardFactoryManager.GetFactory().MakeRewardsWithDescriptor(rewardModel));

        int lootDropId = drop.LootDropId;
        int lootDropCount = 1;
        if(lootDropDictionary.ContainsKey(lootDropId))
        {
          lootDropCount += lootDropDictionary[lootDropId];
        }
        lootDropDictionary[lootDropId] = lootDropCount;
      }
      
      foreach(IReward reward in rewardList)
      {
        reward.Apply();
      }
      
      // to gather the results to be broadcasted with the success message event
      _rewardList = rewardList;
      return lootDropDictionary;
    }
		
    /// <summary>
    /// The cost is read before the order is filled, since a filled order would price at 0. The
    /// &amp;&amp; chain skips filling when the payment fails; the change event records the cost and
    /// the order's position in _orders.
    /// </summary>
    public bool CompleteOrderWithFavor(string key)
    {
      bool result = true;
      int cost = GetFavorSpeedupCostForOrder(key);
      result = result && CurrencyManager.Instance.SpendCurrency(cost, CurrencyType.Favor);
      result = result && CompleteOrderWithFavorInternal(key);

      if (result)
      {
        IAppTimedOrder order = GetTimedOrderByKey(key);
        IChangeEvent ce = new TimedOrderCompleteOrderWithFavorChangeEventMessage(cost, GetIndexForOrder(order));
        ChangeEventController.Instance.AddChangeEvent(ce);
        EventManager.BroadcastEvent(new TimedOrdersetCompleteOrderEvent());
      }

      return result;
    }

    private bool CompleteOrderWithFavorInternal(string key)
    {
      for (int i = 0; i < _orders.Count; i++)
      {
        if (_orders[i].Key == key)
        {
          (_orders[i] as AppTimedOrder).FulfillAllRequirements();
          return true;
        }
      }
      
      return false;
    }

    /// <summary>
    /// Prices the whole set before filling, then fills only when the favor payment succeeds.
    /// </summary>
    public bool CompleteOrdersetWithFavor() 
    {
      bool result = true;
      int cost = GetFavorSpeedupCostForOrderSet();
      result = result && CurrencyManager.Instance.SpendCurrency(cost, CurrencyType.Favor);
      result = result && FulfillAllRequirements();
      return result;
    }
		
    /// <summary>
    /// Matches by key; returns -1 when the order is not in the list.
    /// </summary>
    public int GetIndexForOrder(IAppTimedOrder order)
    {
      for (int i = 0; i < _orders.Count; i++)
      {
        if (order.Key == _orders[i].Key)
        {
          return i;
        }
      }
      
      return -1;
    }

    public int GetFavorSpeedupCostForOrder(AppTimedOrder order) 
    {
      return GetFavorSpeedupCostForOrder(order.Key);
    }
    
    public int GetMissingFavorSpeedupCooldown() 
    {
      return CurrencyManager.Instance.CurrencyMissing(GetFavorCostToSpeedUpCooldown(), CurrencyType.Favor);
    }
    
    public int GetMissingFavorSpeedupCostForOrder(string key) 
    {
      return CurrencyManager.Instance.CurrencyMissing(GetFavorSpeedupCostForOrder(key), CurrencyType.Favor);
    }
    
    public int GetMissingFavorSpeedupCostForOrderSet() 
    {
      return CurrencyManager.Instance.CurrencyMissing(GetFavorSpeedupCostForOrderSet(), CurrencyType.Favor);
    }

    /// <summary>
    /// Returns 0 for an unknown key, the same as for a fulfilled order.
    /// </summary>
    public int GetFavorSpeedupCostForOrder(string key) 
    {        
      for (int i = 0; i < _orders.Count; i++)
      {
        if (_orders[i].Key == key)
        {
          return GetFavorSpeedupCostForOrderInternal(_orders[i]);
        }
      }
      return 0;
    }
    
    public int GetFavorSpeedupCostForOrderSet() 
    {
      int speedupCost = 0;
      
      for(int index = 0; index < _orders.Count; index++)
      {
        speedupCost += GetFavorSpeedupCostForOrderInternal(_orders[index]);
      }
      return speedupCost;
    }
		
    /// <summary>
    /// Sums (favor cost per item × items still missing) over the requirements, scales the sum by
    /// the single-order multiplier and rounds down. Two missing items at 15 each with a multiplier
    /// of 1.5 give floor(30 × 1.5) = 45.
    /// </summary>
    private int GetFavorSpeedupCostForOrderInternal(IAppTimedOrder order)
    {
      if (order.IsFulfilled)
      {
        return 0;
      }
      int totalFavorCostOfRequirements = 0;
      List<ItemRequirement> ItemRequirements = order.GetRequirements();
      
      for (int i = 0; i < ItemRequirements.Count; i++)
      {
        int itemsNeeded = ItemRequirements[i].GetRequiredCount() - ItemRequirements[i].GetFulfilledCount();
        if (itemsNeeded != 0)
        {
          totalFavorCostOfRequirements += GetFavorSpeedupCostForRequirement(ItemRequirements[i].ItemId) * itemsNeeded;
        }
      }
      return Mathf.FloorToInt(totalFavorCostOfRequirements * GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrdersetSingleOrderFavorCostMultiplier);
    }
    
    /// <summary>
    /// Prices one item from the first craft that makes it: the craft's fertilizeCost plus each
    /// part's favorCost × quantity needed. With fertilizeCost 4 and a part costing 2 needed 3
    /// times, the price is 4 + 6 = 10. An item with no craft costs 0.
    /// </summary>
    private int GetFavorSpeedupCostForRequirement(int itemId)
    {
      List<AppCraftMessage> crafts = GameContextModel<Belsavel.Crafting.CraftDictionaryMessage, AppCraftList>.Instance.GetCraftsWithResult(itemId);
      if (crafts.Count == 0)
      {
        return 0;
      }
      AppCraftMessage firstCraft = crafts[0];
      int totalCraftFavorCost = 0;
      List<CraftPartMessage> parts = firstCraft.BaseCraft.parts;
      foreach (CraftPartMessage part in parts)
      {
        ConstructablePart cp = ConstructablePartFactory.GetFactory().MakeConstructablePart(part.itemId, part.quantity);
        ICellBoardItemMessage packaging = GameContextModel<Belsavel.Items.ItemDictionaryMessage, Belsavel.Items.CellBoardItemList>.Instance.LoadById(cp.PartId);
        totalCraftFavorCost += packaging.CellBoardItem.favorCost * cp.QuantityNeeded;
      }
      return firstCraft.BaseCraft.fertilizeCost + totalCraftFavorCost;
    }
    
    public int GetFavorSpeedupCostRefreshOrderset()
    {
      return GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrdersetRefreshCost;
    }

    /// <summary>
    /// True when the given craft makes the item of any requirement that is not yet fulfilled;
    /// always false during cooldown.
    /// </summary>
    public bool IsCraftTimedOrder(int craftId)
    {
      if (IsOnCooldown())
      {
        return false;
      }
      for (int o = 0; o < _orders.Count; o++)
      {
        List<ItemRequirement> ItemRequirements = _orders[o].GetRequirements();
        for (int j = 0; j < ItemRequirements.Count; j++)
        {
          // If the requirement is fulfilled, don't choose it.
          if (ItemRequirements[j].IsFulfilled())
          {
            continue;
          }
          List<AppCraftMessage> buyableCrafts = GameContextModel<Belsavel.Crafting.CraftDictionaryMessage, AppCraftList>.Instance.GetCraftsWithResult(ItemRequirements[j].ItemId);
          AppCraftMessage matchedCraft = buyableCrafts.Find( 
            (AppCraftMessage craftMessage) => 
            { 
              return craftMessage.BaseCraft.craftId == craftId;
            }
          );
          if (null != matchedCraft)
          {
            return true;
          }
        }
      }
      return false;
    }
    
    /// <summary>
    /// When the level becomes one below the board's MinLevel (level 7 for MinLevel 8), it asks for
    /// an order set so one is there when the board unlocks.
    /// </summary>
    public void HandleUserInfoChanged( UserInfo.UserInfoKeyType type )
    {
      if ( type == UserInfo.UserInfoKeyType.Level )
      {
        AppItemMessage timedOrderBoardItemMessage = TimedOrderBoardItemMessage;
        if ( null != timedOrderBoardItemMessage &&
             GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level == ( timedOrderBoardItemMessage.MinLevel - 1 ) )
        {
          TimedOrderApiRequestObserver.MakeRequest();
        }
      }
    }

    public string LockedMessageHeader
    {
      get
      {
        return GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.Orderset.lockedMessageHeader;
      }
    }

    public string LockedMessageDescription
    {
      get
      {
        return GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.Orderset.lockedMessageDescription;
      }
    }

    public string GuideImageName
    {
      get
      {
        return GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.Orderset.guideImageName;
      }
    }
    
    public string GuideName 
    {
      get 
      {
        return GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.Orderset.guideName;
      }
    }
    
    public string GuideInfoDescription 
    {
      get 
      {
        return GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.Orderset.guideInfoDescription;
      }
    }

    public int ScheduleIndex
    {
      get
      {
        return GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.Orderset.scheduleIndex;
      }
    }


    /// <summary>
    /// Sends order set requests and rebuilds the manager when a request succeeds.
    /// </summary>
    private class TimedOrderApiRequestObserver : IAPIRequestObserver
    {
      /// <summary>
      /// Shared by all callers. It is compared with TimeUtils.UnixTime, so a new request goes out
      /// only when more than 5 have passed since the last one sent. After a send at 100, a call at
      /// 105 is refused and a call at 106 is sent.
      /// </summary>
      private static long _lastRequest = 0;
      private const long _timeout = 5L;

      private TimedOrderApiRequestObserver(){}

      public static bool MakeRequest() 
      {
        long currentTime =  TimeUtils.UnixTime;
        if (currentTime - _lastRequest > _timeout) {
          TimedOrderRequestOrderMessage req = new TimedOrderRequestOrderMessage();
          StormAPI.Instance.PerformRequest<TimedOrderRequestOrderMessage>(req, new TimedOrderApiRequestObserver());
          _lastRequest = currentTime;
          return true;
        }
        return false;
      }
      
      public void OnAPIRequestSuccess( IAPIRequest request, ResponseMessage response )
      {
        // Every successful response rebuilds the orders and timers through the singleton.
        AppTimedOrdersetManager.Instance.Initialize();
      }
      
      public void OnAPIRequestError( IAPIRequest request, ResponseMessage response )
      {
      }
    }
  }
}
