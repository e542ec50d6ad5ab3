/*
 * Wraps an AppTimedOrderMessage as a quest order with a unique key and a set of item requirements.
 * The constructor configures an ItemRequirementComponent with this order as its IContainer.
 * Through GetContainedObject, the component can reach the message's requirement data. The
 * remaining members read or fulfil the requirement list that the component holds.
 */
using Belsavel.Core;
using Belsavel.EntityComponentSystem;
using Belsavel.OrderEntityComponentSystem;
using System.Collections.Generic;

namespace Belsavel.Game {
  public class AppTimedOrder : IAppTimedOrder, IContainer<ItemRequirementComponentMessage>
  {
    private string _key;
    
    public AppTimedOrder (AppTimedOrderMessage message)
    {
      // Keys come from a shared static counter, so instances get "0", "1", "2" and so on in
      // construction order, and they are unique only within one run.
      _key = (nonce++).ToString();
      _message = message;
      _itemRequirementComponent = new ItemRequirementComponent();
      // The message is assigned before this call, so the container can already return its
      // requirement data when Configure runs.
      _itemRequirementComponent.Configure(this);
    }


    static int nonce = 0;

    public ItemRequirementComponentMessage GetContainedObject()
    {
      return _message.itemRequirementComponentMessage;
    }

    #region IAppTimedOrder implementation
    
    public bool IsFulfilled {
      get {
        // An empty requirement list counts as fulfilled, because the loop never runs.
        for (int i = 0; i < GetRequirements().Count; ++i) {
          ItemRequirement requirement = GetRequirementForIndex(i);
          if (!requirement.IsFulfilled()) {
            return false;
          }
        }
        return true;
      }
    }
    
    //********************************************************************************
    public void FulfillAllRequirements ()
    {
      for (int requirementIndex = 0; requirementIndex < _itemRequirementComponent.Requirements.Count; requirementIndex++) {
        ItemRequirement itemRequirement = GetRequirementForIndex(requirementIndex);
        // Only the remaining amount is added. For example, required 5 and fulfilled 2 gives
        // Fulfill(3), which brings the requirement to exactly its required count.
        itemRequirement.Fulfill( itemRequirement.GetRequiredCount() - itemRequirement.GetFulfilledCount() );
      }
    }
    
    AppTimedOrderMessage _message;
    ItemRequirementComponent _itemRequirementComponent;
    
    //********************************************************************************
    public List<ItemRequirement> GetRequirements()
    {
      return _itemRequirementComponent.Requirements;
    }
    
    //********************************************************************************
    public ItemRequirement GetRequirementForIndex( int i )
    {
      return GetRequirements()[i];
    }
    
    //********************************************************************************
    public ItemRequirement GetAnyRequirement()
    {
      return GetRequirements().GetFirst();
    }
    
    #endregion
    
    #region IQuestTargetRepresentable implementation

    public string Key {
      get {
        return _key;
      }
    }
    
    #endregion
  }
}
