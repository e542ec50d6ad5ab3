using System;
using System.Linq;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// Makes the board's previews of items the player is about to place: a cell off the board, or
    /// the ground or wall being laid, each in its edit mode. Lives beside the BoardManager; Instance
    /// is null while there is no board. A preview of ground or wall goes when its edit mode is left.
    /// </summary>
    public class BoardCellFactory : MonoBehaviour, IEventListener
    {
        // A new cell stands on the first free square of the floor's row 0; a wall decoration on the
        // first free spot of the wall along the board's edge before that row, one spot a square.
        private const int kFloorRow = 0;
        private const int kWallRow = -1;

        private GameObject _preview;

        public static BoardCellFactory Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
            AttachToEvents();
            GroundEditMode.OnGroundEditModeWillLeave += DestroyPreview;
            WallEditMode.OnWallEditModeWillLeave += DestroyPreview;
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
            DetachFromEvents();
            GroundEditMode.OnGroundEditModeWillLeave -= DestroyPreview;
            WallEditMode.OnWallEditModeWillLeave -= DestroyPreview;
        }

        public void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(new EnterWallEditModeEvent(0), this);
            EventManager.AttachListenerToEvent(new InstantiateWallDecoItemEvent(0, null), this);
        }

        public void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent(new EnterWallEditModeEvent(0), this);
            EventManager.DetachListenerForEvent(new InstantiateWallDecoItemEvent(0, null), this);
        }

        public void OnEventReceived(IEvent receivedEvent)
        {
            var enterWallEditMode = receivedEvent as EnterWallEditModeEvent;
            if (enterWallEditMode != null)
            {
                EnterWallEditModeWithId(enterWallEditMode.ItemId);
            }
            var instantiateWallDeco = receivedEvent as InstantiateWallDecoItemEvent;
            if (instantiateWallDeco != null)
            {
                var block = CreatePreviewCell(instantiateWallDeco.ItemId, (int)CellOrientation.South, kWallRow).gameObject.AddComponent<WallDecoBlock>();
                block.ItemId = instantiateWallDeco.ItemId;
                instantiateWallDeco.Callback(block);
            }
        }

        public void EnterGroundEditModeWithId(int itemId)
        {
            GameObject preview = CreatePreview("GroundPreview_" + itemId);
            preview.AddComponent<GroundEditModeHandler>();
            Singleton<GameModeManager>.Instance.EnableGameMode<GroundEditMode>(preview.GetComponents<IGameModeListener<GroundEditMode>>());
        }

        private void EnterWallEditModeWithId(int itemId)
        {
            GameObject preview = CreatePreview("WallPreview_" + itemId);
            preview.AddComponent<WallEditModeHandler>();
            preview.AddComponent<DraggableObjectAlongPlane>();
            Singleton<GameModeManager>.Instance.EnableGameMode<WallEditMode>(preview.GetComponents<IGameModeListener<WallEditMode>>());
        }

        /// <summary>
        /// The cell of the item, facing orientation, is not on the board: it has no cell id and is
        /// not in the CellRegistry until the player places it. It has the board's game mode
        /// handlers, so it can be edited.
        /// </summary>
        public void CreateOffBoardCell(int itemId, int orientation, Action<Cell> callback)
        {
            callback(CreatePreviewCell(itemId, orientation, kFloorRow));
        }

        /// <summary>
        /// The off-board cell, named ITEMNAME_New, on the first square of the row that no cell on the
        /// board stands on.
        /// </summary>
        private Cell CreatePreviewCell(int itemId, int orientation, int row)
        {
            var cellObject = new GameObject(BoardManager.CellName(itemId, "New"));
            cellObject.transform.SetParent(transform, false);
            var cell = cellObject.AddComponent<AppCell>();
            int x = 0;
            while (CellRegistry.Instance.Cells.Any(other => other.CellInfo.BaseCell.x == x && other.CellInfo.BaseCell.y == row))
            {
                x++;
            }
            cell.SetCellInfo(new AppCellMessage { BaseCell = new BaseCellMessage { itemId = itemId, x = x, y = row, orientation = orientation } });
            cellObject.AddComponent<TappableObject>();
            GameModeRegistry.Instance.Register(cellObject);
            return cell;
        }

        private GameObject CreatePreview(string name)
        {
            DestroyPreview();
            _preview = new GameObject(name);
            _preview.transform.SetParent(transform, false);
            return _preview;
        }

        private void DestroyPreview()
        {
            if (_preview != null)
            {
                Destroy(_preview);
                _preview = null;
            }
        }
    }
}
