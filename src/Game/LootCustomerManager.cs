/*
 * Picks which loot customer, if any, arrives next and tracks when each one left.
 * PossibleLootCustomerItemId weights each eligible customer by SpawnProbability, which grows
 * linearly with the time since its last leave inside the level's spawn interval, then draws one,
 * with id 0 for the default customer. UpdateLastLeaveTime records a leave only after the minimum
 * interval, queues a change event with the drop position and broadcasts a tap event.
 * GetScheduledNotification builds reminders for the configured ids, timed to when the maximum
 * interval since the last leave runs out.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;
using UnityEngine;
using System;

namespace Belsavel.Game
{
  public class LootCustomerManager : Singleton<LootCustomerManager>, IAppNotificationDataSource
  {
    public List<AppScheduleLocalNotification> GetScheduledNotification()
    {
      var notifications = new List<AppScheduleLocalNotification>();

      foreach (var itemId in GameContextModel<AppConstantsMessage, AppConstants>.Instance.NotificationSpecialCustomersIds)
      {
        // With no stored record the leave time is now, so the reminder comes a full intervalMax
        // from now.
        var lastLeaveTime = TimeUtils.Now;
        var userLootCustomer = GameContextModel<UserLootCustomerDictionaryMessage, UserLootCustomerList>.Instance.LoadById(itemId);
        if(userLootCustomer != null)
        {
          lastLeaveTime = userLootCustomer.LastLeaveTime;
        }

        var maxSpawnTime = 0L;
        var lootCustomer = GameContextModel<LootCustomerDictionaryMessage, LootCustomerList>.Instance.LoadById(itemId);
        if(lootCustomer != null)
        {
          var spawnInterval = lootCustomer.SpawnSchedule(GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level);
          if(spawnInterval != null)
          {
            maxSpawnTime = spawnInterval.intervalMax;
          }
        }

        // E.g. intervalMax 3600 and a leave 1000 ago give 2600; once the elapsed time exceeds
        // intervalMax the result is negative and no reminder is made.
        var remainingSeconds = maxSpawnTime - (TimeUtils.Now - lastLeaveTime);
        if(remainingSeconds < 0)
        {
          continue;
        }

        var baseItem = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(itemId);
        if(baseItem == null)
        {
          continue;
        }

        // The long remaining time is narrowed to int for the delay, and the item's base name is
        // passed as the text argument.
        var notification = new AppScheduleLocalNotification(LocalNotificationPriority.kSpecialCustomersReminder, 
                                                            LocalNotificationCategory.kSpecialCharacter, 
                                                            (int)remainingSeconds, 
                                                            itemId, 
                                                            AppNotificationStringKeys.kSpecialCustomersReminder, 
                                                            baseItem.BaseItem.name);
        notifications.Add(notification);
      }

      return notifications;
    }
    
    public int PossibleLootCustomerItemId(List<int> existingCustomers)
    {
      var totalProbability = 0;
      var itemProbabilitiesMap = new OrderedDictionary<int, int>();
    
      foreach(LootCustomerMessage lootCustomer in GameContextModel<LootCustomerDictionaryMessage, LootCustomerList>.Instance.LootCustomers)
      {
        if(!IsLootCustomerValid(lootCustomer))
        {
          continue;
        }

        // Customers already present are left out of the draw.
        if(existingCustomers.Contains(lootCustomer.itemId))
        {
          continue;
        }

        var spawnProbability = SpawnProbability(lootCustomer);
        if(spawnProbability <= 0)
        {
          continue;
        }
        totalProbability += spawnProbability;

        itemProbabilitiesMap.Add(lootCustomer.itemId, spawnProbability);
      }

      //add the default customer with probability of the constant from app constants
      totalProbability += GameContextModel<AppConstantsMessage, AppConstants>.Instance.DefaultCustomerArrivalProbablity;
      // Id 0 stands for the default customer, added after every loot customer with its constant
      // weight.
      itemProbabilitiesMap.Add(0, GameContextModel<AppConstantsMessage, AppConstants>.Instance.DefaultCustomerArrivalProbablity);

      // Integer Random.Range excludes the maximum. E.g. weights A=20, B=30 and default=50 give a
      // total of 100; a roll of 35 passes A (running total 20) and stops at B (running total 50).
      var result = UnityEngine.Random.Range(0, totalProbability);

      var runningTotal = 0;
      foreach(KeyValuePair<int, int> pair in itemProbabilitiesMap)
      {
        runningTotal += pair.Value;
        if(result < runningTotal)
        {
          return pair.Key;
        }
      }

      // With every weight 0 the total is 0, Range returns 0, no entry satisfies 0 < running total,
      // and id 0 is returned here.
      return 0;
    }
    
    /// <summary>
    /// Returns 0 when there is no schedule, when the minimum probability exceeds the maximum, or
    /// when intervalMin is not below intervalMax; otherwise the weight rises linearly from
    /// arrivalProbabilityMin at intervalMin to arrivalProbabilityMax at intervalMax.
    /// </summary>
    public int SpawnProbability(LootCustomerMessage lootCustomer)
    {
      var result = 0;
      var npcSpawnInterval = lootCustomer.SpawnSchedule(GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level);
      
      if(npcSpawnInterval == null)
      {
        return result;
      }
      
      if(npcSpawnInterval.arrivalProbabilityMin > npcSpawnInterval.arrivalProbabilityMax)
      {
        return result;
      }
      
      if(npcSpawnInterval.intervalMin >= npcSpawnInterval.intervalMax)
      {
        return result;
      }

      // No stored record gives a leave time of 0, so the elapsed time is TimeUtils.Now itself and
      // the clamp below yields the maximum weight.
      var lastLeaveTime = 0L;
      var userLootCustomer = GameContextModel<UserLootCustomerDictionaryMessage, UserLootCustomerList>.Instance.LoadById(lootCustomer.itemId);
      if(userLootCustomer != null)
      {
        lastLeaveTime = userLootCustomer.LastLeaveTime;
      }
      var intervalTime = Math.Min(TimeUtils.Now - lastLeaveTime, npcSpawnInterval.intervalMax);

      // Before intervalMin has passed the weight is 0, so the customer is dropped from the draw.
      if(intervalTime < npcSpawnInterval.intervalMin)
      {
        return result;
      }

      // E.g. intervalMin 100, intervalMax 600, probabilities 10 to 60 and 350 elapsed:
      // (350-100)*50/500 = 25, plus 10 gives 35; the clamp above caps the result at 60.
      result = (int)((intervalTime - npcSpawnInterval.intervalMin) * (npcSpawnInterval.arrivalProbabilityMax - npcSpawnInterval.arrivalProbabilityMin) / (npcSpawnInterval.intervalMax - npcSpawnInterval.intervalMin));
      result += npcSpawnInterval.arrivalProbabilityMin;

      return result;
    }
    
    /// <summary>
    /// Requires an item entry, a cell board item that is not loot, and a player level of at least
    /// the item's MinLevel.
    /// </summary>
    public bool IsLootCustomerValid(LootCustomerMessage lootCustomer)
    {
      var appItemMessage = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(lootCustomer.itemId);
      if(appItemMessage == null)
      {
        return false;
      }

      if(appItemMessage.CellBoardItem.IsLoot())
      {
        return false;
      }

      if(GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level < appItemMessage.MinLevel)
      {
        return false;
      }

      return true;
    }
    
    /// <summary>
    /// Allowed when the stored leave time plus the level's intervalMin is not after now. E.g. left
    /// at 1000 with intervalMin 300: now 1250 is refused and 1300 is allowed. An unknown customer
    /// or a level with no schedule is refused.
    /// </summary>
    public bool CanUpdateLastLeaveTime(int customerItemId, long now)
    {
      var userLootCustomer = GameContextModel<UserLootCustomerDictionaryMessage, UserLootCustomerList>.Instance.LoadById(customerItemId);
      var lootCustomer = GameContextModel<LootCustomerDictionaryMessage, LootCustomerList>.Instance.LoadById(customerItemId);

      if(lootCustomer == null)
      {
        return false;
      }
      
      var npcSpawnInterval = lootCustomer.SpawnSchedule(GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level);
      if(npcSpawnInterval == null)
      {
        return false;
      }

      long minInterval = npcSpawnInterval.intervalMin;
        
      var lastLeaveTime = 0L;
      if(userLootCustomer != null)
      {
        lastLeaveTime = userLootCustomer.LastLeaveTime;
      }

      if(lastLeaveTime + minInterval > now)
      {
        return false;
      }

      return true;
    }

    public bool UpdateLastLeaveTime(int customerItemId, Vector3 position)
    {
      // One timestamp serves for the check, the stored leave time and the event time, so all three
      // agree.
      var now = TimeUtils.Now;
      if(!CanUpdateLastLeaveTime(customerItemId, now))
      {
        return false;
      }
      
      // A refused call stores nothing, queues no event and broadcasts nothing.
      GameContextModel<UserLootCustomerDictionaryMessage, UserLootCustomerList>.Instance.UpdateLastLeaveTime(customerItemId, now);

      var changeEvent = new LootCustomerCTATappedChangeEventMessage(customerItemId);
      changeEvent.ChangeEventMessage.time = now;
      changeEvent.dropPosition = position;
      Singleton<ChangeEventController>.Instance.AddChangeEvent(changeEvent);

      EventManager.BroadcastEvent(new TapLootCustomerCTATimesEvent(customerItemId));

      return true;
    }
   }
}
