using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core.GameContext;
using Belsavel.Game;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// Builds the board from the player's "Board" data: one cell object per cell, under this object,
    /// named "ITEMNAME_CELLID" (the item's name without spaces, e.g. "Oven_1"), with AppCell,
    /// TappableObject, the game mode handlers (GameModeRegistry) and the components of its item's kind. The first build raises
    /// OnInitialCellsAddedToBoard; each later update of the data adds, removes, moves and changes
    /// the cells that differ from it.
    /// </summary>
    public class BoardManager : Singleton<BoardManager>
    {
        private const string kBoardKey = "Board";

        // The kinds that an item's categories mark; the other kinds are read from the item's parts.
        private const int kCounterCategory = 30;
        private const int kTableCategory = 40;
        private const int kChairCategory = 41;
        private const int kTimedOrderSetCategory = 61;

        private enum CellKind
        {
            Decoration,
            Appliance,
            Counter,
            Table,
            Chair,
            Storage,
            OrderBoard,
            TimedOrderSet,
            Grocer
        }

        /// <summary>
        /// The components a cell gets for its item's kind, by type name, added in this order after
        /// AppCell. A type that is not in the build yet is left out: the issue that brings a cell
        /// behaviour in finds its entry here.
        /// </summary>
        private static readonly Dictionary<CellKind, string[]> kKindComponents = new Dictionary<CellKind, string[]>
        {
            { CellKind.Decoration, new string[0] },
            { CellKind.Appliance, new[] { "CookingCellBehaviour", "AppCellBuildingBehaviour" } },
            { CellKind.Counter, new[] { "CounterCellBehaviour" } },
            { CellKind.Table, new[] { "TableCellBehaviour" } },
            { CellKind.Chair, new[] { "ChairCellBehaviour" } },
            { CellKind.Storage, new[] { "StorageCellBehaviour" } },
            { CellKind.OrderBoard, new[] { "OrderBoardBehaviour" } },
            { CellKind.TimedOrderSet, new[] { "AppTimedOrderSetShareableRepairModelBehaviour", "AppTimedOrderSetBehaviour" } },
            { CellKind.Grocer, new[] { "GrocerShopBehaviour" } },
        };

        private static readonly Dictionary<string, Type> _componentTypes = typeof(BoardManager).Assembly.GetTypes()
            .Where(type => typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            .GroupBy(type => type.Name)
            .ToDictionary(group => group.Key, group => group.First());

        public static event Action<List<Cell>> OnInitialCellsAddedToBoard = delegate { };
        public static event Action<Cell> OnCellAddedToBoard = delegate { };
        public static event Action<Cell> OnCellRemovedFromBoard = delegate { };

        private bool _isBuilt;

        private void Awake()
        {
            gameObject.AddComponent<BoardCellFactory>();
            GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
        }

        /// <summary>
        /// Data that came before this manager is built from here.
        /// </summary>
        private void Start()
        {
            if (!_isBuilt && SharedBoard.Instance.HasData())
            {
                BuildBoard();
            }
        }

        protected override void OnDestroy()
        {
            GameContextController.OnGameContextUpdated -= HandleGameContextUpdated;
            base.OnDestroy();
        }

        /// <summary>
        /// Takes the cell's object off the board. The board's data is the caller's to change.
        /// </summary>
        internal void RemoveCell(Cell cell)
        {
            cell.HandleRemovedFromBoard();
            CellRegistry.Instance.Unregister(cell);
            OnCellRemovedFromBoard(cell);
            Destroy(cell.gameObject);
        }

        private void HandleGameContextUpdated(Dictionary<string, object> updatedKeys)
        {
            if (!updatedKeys.ContainsKey(kBoardKey) || !SharedBoard.Instance.HasData())
            {
                return;
            }
            if (_isBuilt)
            {
                UpdateBoard();
            }
            else
            {
                BuildBoard();
            }
        }

        private void BuildBoard()
        {
            _isBuilt = true;
            List<Cell> cells = SharedBoard.Instance.Data.cells.Values.Select(CreateCell).ToList();
            OnInitialCellsAddedToBoard(cells);
            // The board is in play once it is built.
            if (!GameMode.IsActive<GameMode>())
            {
                Singleton<GameModeManager>.Instance.EnableGameMode<LocalBoardMode>();
            }
        }

        /// <summary>
        /// Brings the cells in line with new board data: each cell is bound to its new message.
        /// </summary>
        private void UpdateBoard()
        {
            BoardMessage board = SharedBoard.Instance.Data;
            foreach (Cell cell in CellRegistry.Instance.Cells)
            {
                if (!board.cells.ContainsKey(cell.CellId))
                {
                    RemoveCell(cell);
                }
            }
            foreach (CellMessage cellInfo in board.cells.Values)
            {
                Cell cell = CellRegistry.Instance.GetCellById(cellInfo.BaseCell.cellId);
                if (cell == null)
                {
                    OnCellAddedToBoard(CreateCell(cellInfo));
                }
                else
                {
                    cell.SetCellInfo(cellInfo);
                }
            }
        }

        private Cell CreateCell(CellMessage cellInfo)
        {
            var item = CellBoardItemList.Instance.LoadById(cellInfo.BaseCell.itemId) as AppItemMessage;
            string itemName = item == null ? "Cell" : item.BaseItem.name.Replace(" ", "");
            var cellObject = new GameObject(itemName + "_" + cellInfo.BaseCell.cellId);
            cellObject.transform.SetParent(transform, false);
            var cell = cellObject.AddComponent<AppCell>();
            cell.SetCellInfo(cellInfo);
            CellRegistry.Instance.Register(cell);
            cellObject.AddComponent<TappableObject>();
            GameModeRegistry.Instance.Register(cellObject);
            foreach (string typeName in kKindComponents[KindOf(item)])
            {
                Type type;
                if (_componentTypes.TryGetValue(typeName, out type))
                {
                    cellObject.AddComponent(type);
                }
            }
            return cell;
        }

        private static CellKind KindOf(AppItemMessage item)
        {
            if (item == null || item.CellBoardItem == null)
            {
                return CellKind.Decoration;
            }
            if (item.IsAppliance)
            {
                return CellKind.Appliance;
            }
            if (item.IsGrocerItem)
            {
                return CellKind.Grocer;
            }
            if (item.OrderBoardItem != null)
            {
                return CellKind.OrderBoard;
            }
            if (item.CellBoardItem.storage != null)
            {
                return CellKind.Storage;
            }
            switch (item.CellBoardItem.category)
            {
                case kCounterCategory: return CellKind.Counter;
                case kTableCategory: return CellKind.Table;
                case kChairCategory: return CellKind.Chair;
                case kTimedOrderSetCategory: return CellKind.TimedOrderSet;
                default: return CellKind.Decoration;
            }
        }
    }
}
