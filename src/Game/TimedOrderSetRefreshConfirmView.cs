/*
 * Holds the favor cost and confirm callback for a refresh confirmation dialog. The view prints the
 * cost into its label and invokes the callback when the confirm button is pressed.
 */
using System;
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class TimedOrderSetRefreshConfirmData
    {
        public int favorCost;
        /// <summary>
        /// Defaults to a no-op, so a press still works when no callback is assigned.
        /// </summary>
        public Action ConfirmRefresh = () => {};
    }
    public class TimedOrderSetRefreshConfirmView : MonoBehaviour, Belsavel.Core.IConfigurable<TimedOrderSetRefreshConfirmData>
    {
        [SerializeField] FontController _favorCostLabel;

        TimedOrderSetRefreshConfirmData _dataSource;

        public void Configure(TimedOrderSetRefreshConfirmData dataSource)
        {
            _dataSource = dataSource;
            _favorCostLabel.text = String.Format("{0}", dataSource.favorCost);
        }

        public void OnConfirmRefreshPressed()
        {
            _dataSource.ConfirmRefresh();
        }
    }
}
