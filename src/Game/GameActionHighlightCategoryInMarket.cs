/*
 * Opens the shop dialog at the stored category index when Execute runs, presented immediately
 * through ShopViewController.Present.
 */
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Opens the shop at a category.
    /// </summary>
    public class GameActionHighlightCategoryInMarket
    {
        private readonly int _categoryIndex;

        public GameActionHighlightCategoryInMarket(int categoryIndex)
        {
            _categoryIndex = categoryIndex;
        }

        public void Execute()
        {
            ShopViewController.Present(new ShopViewController(_categoryIndex), ViewPresentation.Immediate);
        }
    }
}
