/*
 * Resolves a quest command naming an item category and an optional subcategory into a highlight.
 * Perform reads the numbers from the command, looks for board cells in that category and hands off
 * to one of two paths: if cells exist, it scores them, picks one and highlights it on the board;
 * if none exist, it chooses a fitting item and delegates to HighLightItemInMarketAction to show it
 * in the shop. Each path returns false when it finds nothing to show.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Items;
using Belsavel.S8Linq;
using Belsavel.UI;

namespace Belsavel.Game
{
  public class AppHighLightItemCategorySubcategoryQuestAction : Belsavel.QuestActions.IQuestAction
  {
    const int kIndexOfCategory = 1;
    const int kIndexOfSubcategory = 2;

    public AppHighLightItemCategorySubcategoryQuestAction()
    {
    }

    /// <summary>
    /// The command layout is [command, category, subcategory?]. A non-numeric argument makes
    /// Convert.ToInt32 throw rather than return false.
    /// </summary>
    public bool Perform(string[] commandComponents)
    {
      if (commandComponents.Length <= kIndexOfCategory)
      {
        return false;
      }
      int category = Convert.ToInt32(commandComponents[kIndexOfCategory]);
      // A missing subcategory is treated as 0. For example, the command ["x", "4"] searches
      // category 4 with subcategory 0.
      int subcategory = 0;
      if (commandComponents.Length > kIndexOfSubcategory)
      {
        subcategory = Convert.ToInt32(commandComponents[kIndexOfSubcategory]);
      }

      Cell[] cells = Cell.GetCellsWithCategory(category, subcategory);

      if(cells.Length <= 0)
      {
        //highlight the item to buy in the shop
        return HandleItemNotFoundOnBoard(category, subcategory);
      }
      else
      {
        Cell bestCell = FindBestMatchingCell(cells);
        return HandleItemFoundOnBoard(bestCell);
      }
    }
    /// <summary>
    /// Max here yields the cell itself, chosen by the PriorityForCell score. A non-crafting cell
    /// (score 1) therefore beats a crafting cell (score 0).
    /// </summary>
    private Cell FindBestMatchingCell(Cell[] cells)
    {
      return cells.Max(cell => PriorityForCell(cell));
    }

    private int PriorityForCell(Cell cell)
    {
      //Regular items are actually good because they can be used for recipes.
      //Items used for crafting are therefore the worst, since they cannot be used.
      if (cell.CellInfo.BaseCell.craftId > 0)
      {
        return 0;
      }
      else
      {
        return 1;
      }
    }

    private bool HandleItemFoundOnBoard(Cell cell)
    {
      int itemId = cell.CellInfo.BaseCell.itemId;
      // This is a LoadById lookup, so an unknown item id gives null, and the method reports
      // failure instead of highlighting.
      AppItemMessage itemMessage = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(itemId);
      if(itemMessage == null)
      {
        return false;
      }

      // Appliances that are not recipes are highlighted through their associated appliance.
      // Everything else is highlighted and centred directly on the cell's Anchor transform.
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

      return true;
    }

    private bool HandleItemNotFoundOnBoard(int category, int subcategory)
    {
      List<ICellBoardItemMessage> items = GameContextModel<ItemDictionaryMessage, CellBoardItemList>.Instance.GetItemsForCategory(category, subcategory);

      //prefer an item we already have in storage.
      ICellBoardItemMessage message = null;
      // The first item in list order that is already in storage wins. The market fallback below is
      // skipped in that case.
      foreach(ICellBoardItemMessage itemMessage in items)
      {
        if(BoardStorageManager.Instance.HasItem(itemMessage.CellBoardItem.itemId))
        {
          message = itemMessage;
          break;
        }
      }

      //pick the item with the lowest possible level to highlight in the market. (otherwise these items will not be available)  
      if(message == null)
      {
        foreach(ICellBoardItemMessage itemMessage in items)
        {
          if(itemMessage.CellBoardItem.IsCashItem())
          {
            // The strict > keeps the earlier item on ties. For example, cash items with minLevel
            // 5, 3, 3 select the first item with level 3. Non-cash items are ignored here.
            if(message == null || message.CellBoardItem.minLevel > itemMessage.CellBoardItem.minLevel)
            {
              message = itemMessage;
            }
          }
        }
      }
        
      if(message == null)
      {
        return false;
      }

      var marketAction = new HighLightItemInMarketAction();

      // HighLightItemInMarketAction reads the item id from index 1, so the chosen id is placed
      // after a command name.
      string[] stringComponent = {GetCommand(), message.CellBoardItem.itemId.ToString()};
      if (!marketAction.Perform(stringComponent))
      {
        return false;
      }

      return true;
      
    }

    public string GetCommand()
    {
      return "highLightItemCategorySubcategory";
      
    }

    public Belsavel.QuestActions.QuestActionPriority GetPriority()
    {
      return Belsavel.QuestActions.QuestActionPriority.Shared;
    }
  }
}
