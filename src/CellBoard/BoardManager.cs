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
    /// the cells that differ from it. Wall decorations are announced by BoardWallFeature's events,
    /// the other cells by this manager's.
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
            Grocer,
            Door
        }

        /// <summary>
        /// The components a cell gets for its item's kind, by type name, added in this order after
        /// AppCell. A type that is not in the build is left out.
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
            { CellKind.Door, new[] { "CustomerSpawner" } },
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
            if (IsWallDeco(cell))
            {
                BoardWallFeature.RaiseWallDecoRemovedFromBoard(cell);
            }
            else
            {
                OnCellRemovedFromBoard(cell);
            }
            Destroy(cell.gameObject);
        }

        /// <summary>
        /// Puts a bought preview (a child of this object, its message holding its new cell id) on the
        /// board as a cell made here: into the board's data, named, registered, with its kind's components.
        /// </summary>
        internal void AddCell(Cell cell)
        {
            SharedBoard.Instance.Data.cells[cell.CellId] = cell.CellInfo;
            SetUpCell(cell);
            AnnounceAdded(cell);
        }

        /// <summary>
        /// The name of a cell of the item: the item's name without spaces, "_", then the suffix.
        /// </summary>
        internal static string CellName(int itemId, string suffix)
        {
            var item = CellBoardItemList.Instance.LoadById(itemId) as AppItemMessage;
            return (item == null ? "Cell" : item.BaseItem.name.Replace(" ", "")) + "_" + suffix;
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
                    AnnounceAdded(CreateCell(cellInfo));
                }
                else
                {
                    cell.SetCellInfo(cellInfo);
                }
            }
        }

        private Cell CreateCell(CellMessage cellInfo)
        {
            var cellObject = new GameObject();
            cellObject.transform.SetParent(transform, false);
            var cell = cellObject.AddComponent<AppCell>();
            cell.SetCellInfo(cellInfo);
            SetUpCell(cell);
            return cell;
        }

        private void SetUpCell(Cell cell)
        {
            GameObject cellObject = cell.gameObject;
            cellObject.name = CellName(cell.ItemId, cell.CellId.ToString());
            CellRegistry.Instance.Register(cell);
            cellObject.GetOrAddComponent<TappableObject>();
            GameModeRegistry.Instance.Register(cellObject);
            foreach (string typeName in kKindComponents[KindOf(CellBoardItemList.Instance.LoadById(cell.ItemId) as AppItemMessage)])
            {
                Type type;
                if (_componentTypes.TryGetValue(typeName, out type))
                {
                    cellObject.AddComponent(type);
                }
            }
        }

        private static void AnnounceAdded(Cell cell)
        {
            if (IsWallDeco(cell))
            {
                BoardWallFeature.RaiseWallDecoAddedToBoard(cell);
            }
            else
            {
                OnCellAddedToBoard(cell);
            }
        }

        private static bool IsWallDeco(Cell cell)
        {
            var item = CellBoardItemList.Instance.LoadById(cell.ItemId) as AppItemMessage;
            return item != null && item.IsWallDeco;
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
            if (item.IsDoor)
            {
                return CellKind.Door;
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
