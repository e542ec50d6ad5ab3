/*
 * Fills a parts container with item views and handles closing.
 */
using UnityEngine;

namespace Belsavel.Game
{
    public interface INotEnoughCurrencyDelegate
    {
        void InitializeItemViews( RectTransform partsContainer );
        void OnClosePressed();
    }
}
