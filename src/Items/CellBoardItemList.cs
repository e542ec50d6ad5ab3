using System;
using System.Collections.Generic;

namespace Belsavel.Items
{
    /// <summary>
    /// The item dictionary seen through the items' cell board data.
    /// </summary>
    public class CellBoardItemList : BaseItemList<ICellBoardItemMessage, CellBoardItemList>
    {
        /// <summary>
        /// The items placed on the board whose category is one of categories, in dictionary order.
        /// </summary>
        public List<ICellBoardItemMessage> GetItemsForCategory(int[] categories)
        {
            List<ICellBoardItemMessage> result = new List<ICellBoardItemMessage>();
            foreach (ICellBoardItemMessage item in Items)
            {
                if (item.CellBoardItem != null && Array.IndexOf(categories, item.CellBoardItem.category) >= 0)
                {
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// The items placed on the board of the category, and of the subcategory unless it is 0,
        /// in dictionary order.
        /// </summary>
        public List<ICellBoardItemMessage> GetItemsForCategory(int category, int subcategory)
        {
            return GetItemsForCategory(new[] { category }).FindAll(item => subcategory == 0 || item.CellBoardItem.subCategory == subcategory);
        }
    }
}
