using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard.ChangeEvents;
using Belsavel.Core;
using Belsavel.Core.MeshMerge;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Items;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// An item placed on the board. BoardManager makes one per cell of the player's board and binds it
    /// to the cell's message (CellInfo): the cell stands on its board square (one square each) turned
    /// to its orientation, and shows its item under its pivot. As an editable item it is dragged and
    /// turned, then committed, stored or sold; each change is queued for the server. A preview from
    /// the shop (BoardCellFactory) has no cell id and is not placed in the world until AddItem buys it.
    /// </summary>
    public class Cell : MonoBehaviour, IEditableItem
    {
        /// <summary>
        /// The side of a board square in world units.
        /// </summary>
        public const float kSquareSize = 1f;

        private const float kQuarterTurn = 90f;
        private const int kOrientationCount = 4;
        private const int kFreeSquareSearchRadius = 5;

        /// <summary>
        /// Layers that keep their own layer when the cell sets its layer on its item's objects.
        /// </summary>
        public static HashSet<int> gameObjectLayerChangeExcludeSet = new HashSet<int>();

        public event Action<Cell> CellItemLoaded = delegate { };
        public event Action<Cell, TransformData, TransformData> CellTransformDidChange = delegate { };
        public event Action<Cell> CellWillBeDestroyed = delegate { };

        public Transform pivot;
        public CellItem item;

        private Vector3 _squarePosition;
        private bool _removed;
        private ItemEditViewController _editView;
        private ItemMoveViewController _moveView;

        /// <summary>
        /// The cell's message in the player's board.
        /// </summary>
        public CellMessage CellInfo { get; private set; }

        public ulong CellId
        {
            get { return CellInfo.BaseCell.cellId; }
        }

        public int ItemId
        {
            get { return CellInfo.BaseCell.itemId; }
        }

        /// <summary>
        /// The point the camera and highlights aim at.
        /// </summary>
        public Transform Anchor
        {
            get { return pivot; }
        }

        public Transform ObjectTransform
        {
            get { return transform; }
        }

        /// <summary>
        /// The board's meshes are not merged here, so there is none.
        /// </summary>
        public MeshMergeController MeshMergeController
        {
            get { return null; }
        }

        protected virtual void Awake()
        {
            pivot = new GameObject("pivot").transform;
            pivot.SetParent(transform, false);
            item = pivot.gameObject.AddComponent<CellItem>();
            item.CellItemLoaded += HandleItemLoaded;
        }

        /// <summary>
        /// The first cell on the board with the item; null when there is none.
        /// </summary>
        public static Cell GetCellWithItemId(int itemId)
        {
            return CellRegistry.Instance.Cells.FirstOrDefault(cell => cell.ItemId == itemId);
        }

        /// <summary>
        /// The cells whose item has the category, and the subcategory unless it is 0.
        /// </summary>
        public static Cell[] GetCellsWithCategory(int category, int subcategory = 0)
        {
            return CellRegistry.Instance.Cells.Where(cell =>
            {
                ItemMessage info = cell.item.ItemInfo;
                return info != null && info.CellBoardItem != null && info.CellBoardItem.category == category
                    && (subcategory == 0 || info.CellBoardItem.subCategory == subcategory);
            }).ToArray();
        }

        /// <summary>
        /// The cell on the board square at the position; null when the square is free.
        /// </summary>
        public static Cell GetCellAtPosition(Vector3 position)
        {
            int x = Mathf.RoundToInt(position.x / kSquareSize);
            int y = Mathf.RoundToInt(position.z / kSquareSize);
            return CellRegistry.Instance.Cells.FirstOrDefault(cell => cell.CellInfo.BaseCell.x == x && cell.CellInfo.BaseCell.y == y);
        }

        /// <summary>
        /// Orders cells by their distance to the middle of the board's cells, nearest first.
        /// </summary>
        public static int CompareCellsByDistanceToBoardCenter(Cell a, Cell b)
        {
            Vector3 sum = Vector3.zero;
            int count = 0;
            foreach (Cell cell in CellRegistry.Instance.Cells)
            {
                sum += cell.transform.position;
                count++;
            }
            Vector3 center = count > 0 ? sum / count : Vector3.zero;
            return Vector3.Distance(a.transform.position, center).CompareTo(Vector3.Distance(b.transform.position, center));
        }

        /// <summary>
        /// The free squares beside the cell (not across a corner).
        /// </summary>
        public IEnumerable<Vector3> GetFreeAdjacentPositions()
        {
            return new[] { Vector3.right, Vector3.left, Vector3.forward, Vector3.back }
                .Select(direction => transform.position + direction * kSquareSize)
                .Where(position => GetCellAtPosition(position) == null).ToList();
        }

        /// <summary>
        /// The free square nearest the cell, up to kFreeSquareSearchRadius squares away; null when
        /// there is none.
        /// </summary>
        public Vector3? GetNearestFreePosition()
        {
            Vector3? nearest = null;
            for (int dx = -kFreeSquareSearchRadius; dx <= kFreeSquareSearchRadius; dx++)
            {
                for (int dy = -kFreeSquareSearchRadius; dy <= kFreeSquareSearchRadius; dy++)
                {
                    Vector3 position = transform.position + new Vector3(dx, 0f, dy) * kSquareSize;
                    if (GetCellAtPosition(position) == null && (!nearest.HasValue
                        || Vector3.Distance(position, transform.position) < Vector3.Distance(nearest.Value, transform.position)))
                    {
                        nearest = position;
                    }
                }
            }
            return nearest;
        }

        /// <summary>
        /// The other cell stands on a square next to this one (not across a corner).
        /// </summary>
        public bool IsBeside(Cell other)
        {
            BaseCellMessage a = CellInfo.BaseCell, b = other.CellInfo.BaseCell;
            return Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y) == 1;
        }

        /// <summary>
        /// Built and in use: neither waiting for parts nor being built.
        /// </summary>
        public virtual bool IsFullyBuilt()
        {
            return CellInfo.BaseCell.IsReady();
        }

        /// <summary>
        /// Starts the building time: the cell is being built for its item's buildMaturity seconds.
        /// </summary>
        public void SetupStartTime()
        {
            ItemMessage info = item.ItemInfo;
            long maturity = info != null && info.CellBoardItem != null ? info.CellBoardItem.buildMaturity : 0;
            CellInfo.BaseCell.startTime = TimeUtils.Now + maturity;
        }

        /// <summary>
        /// Replaces the cell's item by its upgrade when the data source allows it: the delegate is
        /// told before (it queues the change for the server) and after, once the cell's message and
        /// item are the upgraded item. False, changing nothing, when the upgrade is not allowed.
        /// </summary>
        public bool Upgrade(ICellBoardItemUpgradeDataSource dataSource, ICellBoardItemUpgradeDelegate upgradeDelegate)
        {
            if (!dataSource.CanUpgrade(this))
            {
                return false;
            }
            int upgradedItemId = dataSource.UpgradedItemId(this);
            upgradeDelegate.CellItemWillUpgrade(this);
            CellInfo.BaseCell.itemId = upgradedItemId;
            item.LoadItem(upgradedItemId);
            upgradeDelegate.CellItemUpgraded(this);
            return true;
        }

        /// <summary>
        /// Binds the cell to its message. The cell is placed again when the message puts it elsewhere,
        /// and its item is loaded again when the message holds another item.
        /// </summary>
        internal void SetCellInfo(CellMessage cellInfo)
        {
            BaseCellMessage previous = CellInfo == null ? null : CellInfo.BaseCell;
            CellInfo = cellInfo;
            BaseCellMessage current = cellInfo.BaseCell;
            if (previous == null)
            {
                PlaceOnSquare();
            }
            else if (previous.x != current.x || previous.y != current.y || previous.orientation != current.orientation)
            {
                var from = new TransformData(_squarePosition);
                PlaceOnSquare();
                CellTransformDidChange(this, from, new TransformData(_squarePosition));
            }
            if (previous == null || previous.itemId != current.itemId)
            {
                item.LoadItem(current.itemId);
            }
        }

        /// <summary>
        /// Called by BoardManager as the cell leaves the board.
        /// </summary>
        internal void HandleRemovedFromBoard()
        {
            _removed = true;
            CellWillBeDestroyed(this);
        }

        #region IEditableItem

        public bool CanStoreEditableItem()
        {
            return IsPlacedInWorld() && CellInfo.BaseCell.IsReady() && !IsDefaultItem();
        }

        /// <summary>
        /// Takes the cell off the board into the board's storage.
        /// </summary>
        public bool StoreEditableItem()
        {
            if (!CanStoreEditableItem())
            {
                return false;
            }
            ChangeEventController.Instance.AddChangeEvent(new StoreCellChangeEventMessage(CellId));
            BoardStorageManager.Instance.StoreBoardItem(ItemId);
            TakeOffBoard();
            return true;
        }

        public bool CanRotateEditableItem()
        {
            return !_removed;
        }

        /// <summary>
        /// Turns the cell a quarter; the turn is kept by CommitPosition.
        /// </summary>
        public void RotateEditableItem()
        {
            transform.localRotation = Quaternion.Euler(0f, (PendingOrientation + 1) * kQuarterTurn, 0f);
            if (_editView != null)
            {
                _editView.HandleRotateComplete();
            }
            if (_moveView != null)
            {
                _moveView.HandleRotateComplete();
            }
        }

        /// <summary>
        /// Items the player starts with (IsDefault) and items without a selling price can't be sold.
        /// </summary>
        public bool CanSellEditableItem()
        {
            return IsPlacedInWorld() && !IsDefaultItem() && SellingPrice > 0;
        }

        /// <summary>
        /// Takes the cell off the board for its item's selling price in coins.
        /// </summary>
        public void SellEditableItem()
        {
            if (!CanSellEditableItem())
            {
                return;
            }
            int price = SellingPrice;
            ChangeEventController.Instance.AddChangeEvent(new SellCellChangeEventMessage(CellId));
            CurrencyManager.Instance.AddCurrency(price, CurrencyType.Coins);
            TakeOffBoard();
        }

        /// <summary>
        /// The square the cell is over now is not taken by another cell on the board.
        /// </summary>
        public bool IsItemPlacementValid()
        {
            int x = SquareX;
            int y = SquareY;
            return !CellRegistry.Instance.Cells.Any(other => other != this && other.CellInfo.BaseCell.x == x && other.CellInfo.BaseCell.y == y);
        }

        public bool IsPlacedInWorld()
        {
            return CellInfo != null && CellId != 0 && !_removed;
        }

        /// <summary>
        /// Puts a preview on the board where it stands: one of its item from the board's storage if
        /// there is one, else bought at the item's price. False, changing nothing, for a cell on the
        /// board already, on a taken square or when the balance is short.
        /// </summary>
        public bool AddItem()
        {
            var info = item.ItemInfo as AppItemMessage;
            if (IsPlacedInWorld() || _removed || info == null || !IsItemPlacementValid())
            {
                return false;
            }
            bool fromStorage = BoardStorageManager.Instance.HasItem(ItemId);
            if (fromStorage ? !BoardStorageManager.Instance.TakeBoardItems(ItemId, 1) : !CurrencyManager.Instance.SpendCurrency(info.CurrencyCost, info.CostCurrency))
            {
                return false;
            }
            BaseCellMessage baseCell = CellInfo.BaseCell;
            baseCell.cellId = SharedBoard.Instance.Data.cells.Keys.DefaultIfEmpty().Max() + 1;
            baseCell.x = SquareX;
            baseCell.y = SquareY;
            baseCell.orientation = PendingOrientation;
            ChangeEventController.Instance.AddChangeEvent(new AddCellChangeEventMessage(CellId, ItemId, baseCell.x, baseCell.y, baseCell.orientation, fromStorage));
            BoardManager.Instance.AddCell(this);
            return true;
        }

        /// <summary>
        /// Takes the cell's object off the board; the board's data is left as it is. A preview, never
        /// on the board, is only destroyed.
        /// </summary>
        public void RemoveItem()
        {
            if (IsPlacedInWorld())
            {
                BoardManager.Instance.RemoveCell(this);
            }
            else if (!_removed)
            {
                _removed = true;
                Destroy(gameObject);
            }
        }

        public bool IsItemRemoved()
        {
            return _removed;
        }

        /// <summary>
        /// Keeps the square the cell was dragged over and its turn, set square on the board. False,
        /// leaving the cell where it is, when the square is taken.
        /// </summary>
        public bool CommitPosition()
        {
            if (!IsPlacedInWorld() || !IsItemPlacementValid())
            {
                return false;
            }
            BaseCellMessage baseCell = CellInfo.BaseCell;
            int x = SquareX;
            int y = SquareY;
            int orientation = PendingOrientation;
            if (x != baseCell.x || y != baseCell.y || orientation != baseCell.orientation)
            {
                ChangeEventController.Instance.AddChangeEvent(new MoveCellChangeEventMessage(CellId, x, y, orientation));
                var from = new TransformData(_squarePosition);
                baseCell.x = x;
                baseCell.y = y;
                baseCell.orientation = orientation;
                PlaceOnSquare();
                CellTransformDidChange(this, from, new TransformData(_squarePosition));
            }
            else
            {
                PlaceOnSquare();
            }
            return true;
        }

        /// <summary>
        /// Puts the cell back on its square, turned as its message says.
        /// </summary>
        public void ResetPosition()
        {
            PlaceOnSquare();
        }

        #endregion

        /// <summary>
        /// Edit mode on this cell (EditableItemEditModeHandler) shows the item-edit view over it:
        /// confirm keeps the square and turn the cell was given, cancel puts it back. A preview gets
        /// the buy panel instead.
        /// </summary>
        private void DidEnterCellEditMode()
        {
            if (!IsPlacedInWorld())
            {
                _moveView = new ItemMoveViewController(this);
                _moveView.Present(ViewPresentation.Immediate);
                return;
            }
            _editView = new ItemEditViewController(this, () => CommitPosition(), ResetPosition);
            _editView.Present(ViewPresentation.Immediate);
        }

        private void WillLeaveCellEditMode()
        {
            if (_editView != null)
            {
                _editView.Dismiss();
                _editView = null;
            }
            if (_moveView != null)
            {
                _moveView.Dismiss();
                _moveView = null;
            }
        }

        private int SquareX
        {
            get { return Mathf.RoundToInt(transform.localPosition.x / kSquareSize); }
        }

        private int SquareY
        {
            get { return Mathf.RoundToInt(transform.localPosition.z / kSquareSize); }
        }

        private int PendingOrientation
        {
            get { return Mathf.RoundToInt(transform.localEulerAngles.y / kQuarterTurn) % kOrientationCount; }
        }

        private int SellingPrice
        {
            get
            {
                ItemMessage info = item.ItemInfo;
                return info != null && info.CellBoardItem != null ? info.CellBoardItem.sellingPrice : 0;
            }
        }

        private bool IsDefaultItem()
        {
            var info = item.ItemInfo as AppItemMessage;
            return info != null && info.IsDefault;
        }

        private void PlaceOnSquare()
        {
            BaseCellMessage baseCell = CellInfo.BaseCell;
            transform.localPosition = new Vector3(baseCell.x * kSquareSize, 0f, baseCell.y * kSquareSize);
            transform.localRotation = Quaternion.Euler(0f, baseCell.orientation * kQuarterTurn, 0f);
            _squarePosition = transform.position;
        }

        /// <summary>
        /// The cell leaves the player's board (stored or sold).
        /// </summary>
        private void TakeOffBoard()
        {
            SharedBoard.Instance.RemoveCell(CellId);
            BoardManager.Instance.RemoveCell(this);
        }

        private void HandleItemLoaded()
        {
            SetLayer(item.LoadedItem.transform, gameObject.layer);
            CellItemLoaded(this);
        }

        private static void SetLayer(Transform target, int layer)
        {
            if (!gameObjectLayerChangeExcludeSet.Contains(target.gameObject.layer))
            {
                target.gameObject.layer = layer;
            }
            foreach (Transform child in target)
            {
                SetLayer(child, layer);
            }
        }
    }
}
