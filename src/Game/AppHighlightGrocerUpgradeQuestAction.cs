/*
 * Opens the grocer view for the shop whose board cell holds the item id given at index 1 of the
 * command. It fails with false when the argument is missing, when no cell holds that item, or when
 * the cell has no GrocerShopBehaviour.
 */
using System;
using Belsavel.CellBoard;
using Belsavel.UI;

namespace Belsavel.Game
{
  public class AppHighlightGrocerUpgradeQuestAction : Belsavel.QuestActions.IQuestAction
  {
    const int INDEX_OF_ITEM_ID = 1;

    public AppHighlightGrocerUpgradeQuestAction()
    {
    }

    public bool Perform(string[] commandComponents)
    {
      if ( commandComponents.Length <= INDEX_OF_ITEM_ID )
      {
        return false;
      }
      int itemId = Convert.ToInt32(commandComponents[INDEX_OF_ITEM_ID]);
      Belsavel.CellBoard.Cell cell = Belsavel.CellBoard.Cell.GetCellWithItemId(itemId);

      if ( cell == null )
      {
        return false;
      }

      GrocerShopBehaviour grocerShop = cell.GetComponent<GrocerShopBehaviour>();

      if ( grocerShop == null )
      {
        return false;
      }

      // The reordered shared model is passed as both model arguments of the view, and the view is
      // shown immediately.
      GrocerInventoryModel reorderedModel = grocerShop.GetReorderedSharedGrocerModel();
      GrocerViewController view = new GrocerViewController(reorderedModel, reorderedModel, true);
      GrocerViewController.Present(view, ViewPresentation.Immediate);

      return true;
    }

    public string GetCommand()
    {
      return "appHighLightGrocerUpgradeQuestAction";
    }

    public Belsavel.QuestActions.QuestActionPriority GetPriority()
    {
      return Belsavel.QuestActions.QuestActionPriority.GameSpecific;
    }
  }
}
