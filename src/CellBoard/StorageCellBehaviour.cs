using System.Collections.Generic;
using Belsavel.Core.GameContext;
using Belsavel.Game;
using Belsavel.InputHandling;
using Belsavel.Items;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The storage on a cell whose item has storage (the pantry): its items, capacity and upgrade
    /// through an AppStorageModel of the item's storage type (its subCategory), made again whenever
    /// the board's data comes, so that it keeps in step with the board. A tap in play opens the
    /// storage dialog.
    /// </summary>
    [RequireComponent(typeof(Cell))]
    public class StorageCellBehaviour : MonoBehaviour
    {
        private const string kBoardKey = "Board";

        /// <summary>
        /// The storage type of seasonal items, whose items can't be thrown away; AppStorageModel
        /// names the others.
        /// </summary>
        public static class StorageType
        {
            public const int Seasonal = 2;
        }

        private StorageModel _model;

        public Cell Cell { get; private set; }

        private void Awake()
        {
            Cell = GetComponent<Cell>();
            CreateModel();
            GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
        }

        private void OnDestroy()
        {
            GameContextController.OnGameContextUpdated -= HandleGameContextUpdated;
        }

        private void CreateModel()
        {
            _model = new AppStorageModel(Cell.item.ItemInfo.CellBoardItem.subCategory, Cell.CellId, Cell.ItemId);
        }

        /// <summary>
        /// BoardManager, subscribed first, has given the cell its new data by now.
        /// </summary>
        private void HandleGameContextUpdated(Dictionary<string, object> updatedKeys)
        {
            if (updatedKeys.ContainsKey(kBoardKey))
            {
                CreateModel();
            }
        }

        private void OnObjectTapEnded(TappableObject tappable)
        {
            StorageViewController.Present(new StorageViewController(this), ViewPresentation.Immediate);
        }

        public bool IsDiscardingEnabled { get { return _model.IsDiscardingEnabled; } }

        public int CurrentStorageCount { get { return _model.CurrentStorageCount; } }

        public int CurrentTotalItemCount { get { return _model.CurrentTotalItemCount; } }

        public bool NeedsParts { get { return _model.NeedsParts; } }

        public ConstructablePartList PartsForUpgrade { get { return _model.PartsForUpgrade; } }

        public int BuyAllCost { get { return _model.BuyAllCost; } }

        public bool HasUpgrade { get { return _model.HasUpgrade; } }

        public int UpgradeCapacity { get { return _model.UpgradeCapacity; } }

        public int BuyAllPartsCurrencyMissing { get { return _model.BuyAllPartsCurrencyMissing; } }

        public int GetCapacity()
        {
            return _model.StorageCapacity;
        }

        public int GetNumberInStorage(int itemId)
        {
            return _model.GetNumberInStorage(itemId);
        }

        public int GetItemIdFromIndex(int index)
        {
            return _model.GetItemIdFromIndex(index);
        }

        public string GetItemThumbnail(int itemId)
        {
            return _model.GetItemThumbnail(itemId);
        }

        public string GetItemName(int itemId)
        {
            return _model.GetItemName(itemId);
        }

        public string GetMoreItemThumbnail(int itemId)
        {
            return _model.GetMoreItemThumbnail(itemId);
        }

        public string GetMoreItemName(int itemId)
        {
            return _model.GetMoreItemName(itemId);
        }

        public int GetMoreItemId(int itemId)
        {
            return _model.GetMoreItemId(itemId);
        }

        public bool DiscardItem(int itemId, int amount)
        {
            return _model.DiscardItem(itemId, amount);
        }

        public bool BuyAllParts()
        {
            return _model.BuyAllParts();
        }

        public bool UpgradeStorage()
        {
            return _model.UpgradeStorage();
        }
    }
}
