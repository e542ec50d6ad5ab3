/*
 * Component holding a loot customer's item id. CollectLoot forwards the id and a drop position to
 * LootCustomerManager, which records the leave time and queues a loot event only once the minimum
 * spawn interval has passed.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.CellBoard;
using Belsavel.Game;
using Belsavel.UI;
using Belsavel.Events;
using Belsavel.Core.ChangeEvents;
using Belsavel.Game.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Loot;
using Belsavel.Unity;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
  public class LootCustomer : MonoBehaviour
  {
    public int customerItemId;
    
    private const string kFloatingTextPrefab = "FloatingText";

    public LootCustomer()
    {
    
    }

    public void CollectLoot(Vector3 position)
    {
      LootCustomerManager.Instance.UpdateLastLeaveTime(customerItemId, position);
    }
  }
}
