/*
 * Handles the repair dialog's buy all, repair, part info and close actions, and fills a
 * RectTransform container with item views.
 */
using Belsavel.Core;
using Belsavel.Items;
using Belsavel.CellBoard;
using UnityEngine;

namespace Belsavel.Game
{
    public interface IAppRepairViewDelegate
    {
        void OnBuyAll();
        void OnRepair();
        void OnShowPartInfo();
        void OnCloseDialog();
        void InitializeItemViews(RectTransform itemViewsContainer);
    }
}
