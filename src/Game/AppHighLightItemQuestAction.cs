/*
 * Highlights a single item given by id in a quest command. If no board cell holds the item, it
 * falls back to showing the item in the market. Otherwise it picks the same appliance or cell
 * highlight that the category action uses.
 */
using Belsavel.Core;
using Belsavel.Items;
using Belsavel.UI;
using Belsavel.Actions;
using System;

namespace Belsavel.Game
{
  //this is for directly highlighting an item, regardless which category it is in
  public class AppHighLightItemQuestAction : Belsavel.QuestActions.IQuestAction
  {
    const int INDEX_OF_ITEM_ID = 1;

    public AppHighLightItemQuestAction()
    {
    }

    public bool Perform(string[] commandComponents)
    {
      if (commandComponents.Length <= INDEX_OF_ITEM_ID)
      {
        return false;
      }
      // A non-numeric id throws here instead of returning false.
      int itemId = Convert.ToInt32(commandComponents[INDEX_OF_ITEM_ID]);
      
      CellBoard.Cell cell = CellBoard.Cell.GetCellWithItemId(itemId);
      if (cell == null)
      {
        var marketAction = new HighLightItemInMarketAction();
        // The original components are passed through unchanged. This works because the market
        // action also reads the item id from index 1.
        if (!marketAction.Perform(commandComponents))
        {
          return false;
        }
      }
      else
      {
        // The dictionary indexer is used here, with no null check before IsAppliance is read.
        AppItemMessage itemMessage = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance[itemId];
        if ( itemMessage.IsAppliance && !itemMessage.IsRecipe )
        {
          GameActionCenterAndHighlightAssociatedAppliance mainAction = new GameActionCenterAndHighlightAssociatedAppliance(itemId, 10f);
          mainAction.Execute();
        }
        else
        {
          Belsavel.Actions.GameActionHighlightTransform highlightAction = new Belsavel.Actions.GameActionHighlightTransform(cell.Anchor);
          Belsavel.Actions.GameActionCenterCameraOnTransform centerAction = new Belsavel.Actions.GameActionCenterCameraOnTransform(cell.Anchor);
          highlightAction.Execute();
          centerAction.Execute();
        }
      }
      
      // The method reports success on every board path. Only a missing argument or a failed market
      // lookup returns false.
      return true;
    }

    public string GetCommand()
    {
      return "highLightItem";
    }

    public Belsavel.QuestActions.QuestActionPriority GetPriority()
    {
      return Belsavel.QuestActions.QuestActionPriority.GameSpecific;
    }
  }
}
