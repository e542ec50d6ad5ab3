/*
 * Exposes the repair UI interface by forwarding every call and property to the model held in the
 * static Model of AppTimedOrderSetShareableRepairModelBehaviour, so all instances read the same
 * shared model at the moment of each call. It keeps no state of its own; buying parts and
 * repairing return the model's success flags.
 */
using UnityEngine;
using Belsavel.Game;
using Belsavel.Items;

public class AppTimedOrderSetRepairBehaviour : MonoBehaviour, IAppTimedOrderSetRepairUI
{
    private AppTimedOrderSetRepairModel Model
    {
        get { return AppTimedOrderSetShareableRepairModelBehaviour.Model; }
    }
	
	#region --- IAppTimedOrderSetRepairUI ---
    public bool BuyAllRepairParts()
	{
		return Model.BuyAllParts();
	}
	
	public bool RepairItem()
	{
		return Model.RepairItem();
	}
	
	public bool NeedsParts
	{
		get { return Model.NeedsParts; }
	}
	
	public ConstructablePartList PartsForRepair
	{
		get { return Model.PartsForRepair; }
	}
	
	public int BuyAllPartsCost
	{
		get { return Model.BuyAllCost; }
	}
	
	public int BuyAllMissingPartsCost
	{
		get { return Model.BuyAllPartsCurrencyMissing; }
	}
	
	public bool IsUnlocked
	{
		get { return Model.IsUnlocked; }
	}
	
	public bool HasStartedBeingBuilt
	{
		// True only when the model reports unlocked and IsUnderConstruction returns false; a
		// locked model gives false whatever its construction state.
		get { return Model.IsUnlocked && !Model.IsUnderConstruction(); }
	}
	
	public bool HasData
	{
		// Compares the shared static model with null, so this reflects whether that static is set
		// at the time of the call, not anything stored on this component.
		get { return Model != null; }
	}
	#endregion
}
