/*
 * Opens the shop scrolled to a given item. It resolves the item id at index 1 of the command into
 * a category slot and a position within that slot, then presents the shop view immediately.
 */
using Belsavel.Core;
using Belsavel.Market;
using Belsavel.UI;
using Belsavel.Actions;
using System;

namespace Belsavel.Game
{
  public class HighLightItemInMarketAction : Belsavel.QuestActions.IQuestAction
  {
    const int INDEX_OF_ITEM_ID = 1;
    public HighLightItemInMarketAction()
    {
    }

    public bool Perform(string[] commandComponents)
    {
      if (commandComponents.Length <= INDEX_OF_ITEM_ID)
      {
        return false;
      }
      int itemId = Convert.ToInt32(commandComponents[INDEX_OF_ITEM_ID]);
      int slotId = GameContextModel<CategorySlotDictionaryMessage, AppCategorySlotList>.Instance.GetCategorySlotIndexForItemId(itemId);
      // The item index is looked up even when the slot lookup failed. Both results are then
      // checked together against the -1 not-found value.
      int itemIndex = GameContextModel<CategorySlotDictionaryMessage, AppCategorySlotList>.Instance.GetItemIndex(slotId, itemId);

      if (slotId == -1 || itemIndex == -1)
      {
        return false;
      }

      // The shop opens with the slot and the item's index inside that slot, and the flag is set to
      // true.
      ShopViewController.Present(new ShopViewController(slotId, itemIndex, true), Belsavel.UI.ViewPresentation.Immediate);

      return true;
    }

    public string GetCommand()
    {
      return "highLightItemInMarket";
    }

    public Belsavel.QuestActions.QuestActionPriority GetPriority()
    {
      return Belsavel.QuestActions.QuestActionPriority.GameSpecific;
    }
  }
}
