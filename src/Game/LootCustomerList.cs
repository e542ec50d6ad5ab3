/*
 * Game-context model with id lookups over the loot customer dictionary. LoadById checks
 * ContainsKey first and returns null for an unknown id, while the indexer reads the dictionary
 * directly.
 */
using System.Collections;
using Belsavel.Core;

namespace Belsavel.Game
{
  public class LootCustomerList: GameContextModel<LootCustomerDictionaryMessage, LootCustomerList>
  {
    public LootCustomerMessage this[int itemId]
    {
      get
      {
        return Data.data[itemId];
      }
    }

    public bool ContainsKey(int itemId)
    {
      return Data.data.ContainsKey(itemId);
    }

    public LootCustomerMessage LoadById(int itemId)
    {
      if (!Data.data.ContainsKey(itemId))
      {
        return null;
      }
      return this[itemId];
    }
    
    public ICollection LootCustomers
    {
      get { return Data.data.Values; }
    }
    
  }
}
