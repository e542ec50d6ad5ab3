/*
 * Wraps the order board's repair model for the UI. It passes the guide and locked texts through
 * from the timed order set manager, and it turns the final tap on the built board into the start
 * of an order set.
 */
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Events;
using Belsavel.Game.ChangeEvents;

namespace Belsavel.Game
{
  public class AppTimedOrderSetRepairModel : AppRepairModel
  {
    public AppTimedOrderSetRepairModel( ulong cellId, int itemId ) : base( cellId, itemId )
    {
    }

    public string GuideThumbnail
    {
      get
      {
        return AppTimedOrdersetManager.Instance.GuideImageName;
      }
    }

    public string GuideName
    {
      get
      {
        return AppTimedOrdersetManager.Instance.GuideName;
      }
    }

    public string GuideJobName
    {
      get
      {
        return AppTimedOrdersetManager.Instance.GuideInfoDescription;
      }
    }

    public string LockedMessageHeader
    {
      get
      {
        return AppTimedOrdersetManager.Instance.LockedMessageHeader;
      }
    }

    public string LockedMessage
    {
      get
      {
        return AppTimedOrdersetManager.Instance.LockedMessageDescription;
      }
    }

    public int MinExpansion
    {
      get
      {
        // A fixed value of 1, whatever the board or the player's progress.
        return 1;
      }
    }

    public override BuyAllItemsChangeEventMessage CreateBuyAllItemsChangeEventMessage()
    {
      return PartsForRepair.CreateBuyAllItemsChangeEventMessage( 0, 0 );
    }

    /// <summary>
    /// Queues the tap change event and then starts the order set, which ends any cooldown and sets
    /// a new timeout. It then clears the tap flag and tells listeners the board item is now owned.
    /// </summary>
    public void TapToFinishBuilding()
    {
      IChangeEvent tapChangeEvent = new TapOnConstructedCellChangeEventMessage( _cell.BaseCell.cellId, _appItem.ItemId );
      ChangeEventController.Instance.AddChangeEvent(tapChangeEvent);

      AppTimedOrdersetManager.Instance.StartOrderset();
      _cell.needsTap = false;
      EventManager.BroadcastEvent( new UpdateHaveItemEvent( _appItem.ItemId ) );
    }

    public bool IsUnderConstruction()
    {
      return _cell.BaseCell.IsUnderConstruction();
    }

    public bool IsBeingBuilt()
    {
      return _cell.BaseCell.IsBeingBuilt();
    }

    public bool NeedsTap()
    {
      return _cell.needsTap;
    }

    public bool IsOwnerOfRepairModel(int itemId)
    {
      return StoreId == itemId;
    }

    public Transform CellPivot
    {
      get
      {
        // Looks up the cell by id on every read instead of keeping a reference to it.
        Cell cell = CellRegistry.Instance.GetCellById( _cellId );
        return cell.pivot;
      }
    }
  }
}
