using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Game.Mastery;
using Belsavel.GameModes;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// An appliance cell, where the player cooks: the craft in the cell's data cooks from its
    /// startTime for the craft's maturity. A tap on the built, idle appliance opens the cooking
    /// dialog with the appliance's crafts; a tap when the food is done harvests it
    /// (HarvestCookingCraftModel).
    /// </summary>
    public class CookingCellBehaviour : MonoBehaviour
    {
        private static readonly Vector3 kWaypointPosition = Vector3.back * Cell.kSquareSize;

        private Cell _cell;
        private bool _wasFullyBuilt;

        private void Awake()
        {
            _cell = GetComponent<Cell>();
            _wasFullyBuilt = _cell.IsFullyBuilt();
            NPCWaypoint.Create<ApplianceNPCWaypoint>(transform, NPCWaypointType.Appliance, kWaypointPosition);
        }

        /// <summary>
        /// A tap that finishes the building (it selects the cell first) finds the appliance not built
        /// at the last frame, so it opens nothing.
        /// </summary>
        private void LateUpdate()
        {
            _wasFullyBuilt = _cell.IsFullyBuilt();
        }

        public AppItemMessage CookingApplianceItemMessage
        {
            get { return AppItemList.Instance.LoadById(_cell.ItemId); }
        }

        /// <summary>
        /// The craft cooking or cooked on the appliance; null when it is idle.
        /// </summary>
        public AppCraftMessage Craft
        {
            get { return AppCraftList.Instance.LoadById(Appliance.craftId); }
        }

        public ulong CellId
        {
            get { return _cell.CellId; }
        }

        private BaseCellMessage Appliance
        {
            get { return _cell.CellInfo.BaseCell; }
        }

        public ApplianceType GetApplianceType()
        {
            return CookingApplianceItemMessage.ApplianceItem.GetApplianceType();
        }

        public bool IsCrafting()
        {
            AppCraftMessage craft = Craft;
            return craft != null && TimeUtils.Now < Appliance.startTime + craft.GetMaturity();
        }

        public bool IsReadyToHarvest()
        {
            return Craft != null && !IsCrafting();
        }

        /// <summary>
        /// Cooked, but the food has nowhere to go: the order board can't take it all and no counter is
        /// empty.
        /// </summary>
        public bool IsReadyToCollect()
        {
            return IsReadyToHarvest() && new HarvestCookingCraftModel(this).ErrorCode() < 0;
        }

        /// <summary>
        /// Starts cooking the craft with its parts from storage; the cook counts toward the craft's
        /// mastery. False, changing nothing, when the appliance is busy or a part is missing.
        /// </summary>
        public bool StartCraft(AppCraftMessage craft)
        {
            if (Craft != null || !craft.HasPartsInStorage())
            {
                return false;
            }
            foreach (var part in craft.BaseCraft.parts)
            {
                BoardStorageManager.Instance.TakeBoardItems(part.itemId, part.quantity);
            }
            Appliance.craftId = craft.BaseCraft.craftId;
            Appliance.startTime = TimeUtils.Now;
            ChangeEventController.Instance.AddChangeEvent(new StartCookingCraftChangeEventMessage { cellId = CellId, craftId = craft.BaseCraft.craftId });
            ItemMasteryManager.Instance.AddMasteryProgress(craft.BaseCraft.product.itemId);
            return true;
        }

        /// <summary>
        /// Takes the cooked food off the appliance, which is then idle.
        /// </summary>
        internal void ClearCraft()
        {
            Appliance.craftId = 0;
        }

        private void OnObjectTapEnded()
        {
            if (!_wasFullyBuilt || !GameMode.IsActive<LocalBoardMode>())
            {
                return;
            }
            if (IsReadyToHarvest())
            {
                new HarvestCookingCraftModel(this).HarvestCraft();
            }
            else if (Craft == null)
            {
                var crafts = Singleton<ApplianceCraftList>.Instance.GetCraftListForApplianceType(GetApplianceType());
                CookingViewController.Present(new CookingViewController(crafts, CellId, CookingApplianceItemMessage, 0, true), ViewPresentation.Immediate);
            }
        }
    }
}
