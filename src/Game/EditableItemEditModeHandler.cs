/*
 * Drives one item through editable item edit mode. On entry it pauses mesh merging, moves wall
 * decorations out from under the wall onto the board, and adds lift, pulse, rotate and drag
 * components. On leaving it removes those components, resumes merging, and either resets a placed
 * item's position or removes an unplaced one. Tapping a different item while editing commits this
 * item's position and restarts the mode on the tapped item. Subclasses can override the virtual
 * hooks and the drag layer names.
 */
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.Core;
using Belsavel.Events;
using Belsavel.Items;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class EditableItemEditModeHandler : MonoBehaviour, IGameModeHandler, IGameModeListener<EditableItemEditMode>
	{
		protected IEditableItem _item;

		protected virtual void Awake()
		{
			_item = gameObject.GetComponent<IEditableItem>();
		}
		

		protected virtual void EditableItemEditModeOnObjectTapEnded(TappableObject tappableObject)
		{
			// When this object is already a subscriber of the mode, the tap does nothing;
			// otherwise the edit target moves to the tapped object.
			if(IsSubscribed) return;
			
			// The broadcast must come before the mode is disabled, because current subscribers
			// commit their position in HandleCellReenterEditMode and WillLeaveGameMode removes
			// that listener.
			Messenger.Broadcast(Messenger.MessageType.CellReenterEditMode);
			Singleton<GameModeManager>.Instance.DisableCurrentGameMode();
			IGameModeListener<EditableItemEditMode>[] newEditModeSubscribers = tappableObject.GetComponents<IGameModeListener<EditableItemEditMode>>();
			Singleton<GameModeManager>.Instance.EnableGameMode<EditableItemEditMode>(newEditModeSubscribers);
		}

		#region IGameModeListener

		public virtual void WillEnterGameMode()
		{
			if(_item.MeshMergeController != null)
				_item.MeshMergeController.DisableMerge();
			
			Messenger.AddListener(Messenger.MessageType.CellReenterEditMode, HandleCellReenterEditMode);
		}

		public virtual void DidEnterGameMode()
		{
			if(IsWallDeco)
			{
				// Wall decorations are parented under the wall itself.  BoardManager
				// expects not to be messing with objects that are parented under things
				// that it is not managing.  So between setting them to the parent, and 
				// setting them back, BoardManager doesn't touch it.
				gameObject.transform.parent = BoardManager.Instance.transform;
			}

			gameObject.GetOrAddComponent<CellLiftEffect>();
			gameObject.GetOrAddComponent<CellPulseEffect>();
			gameObject.GetOrAddComponent<RotatableCell>();
			var dragRef = gameObject.GetOrAddComponent<DraggableObjectAlongPlane>();
			// Wall decorations may drag along walls as well as the pathfinder layer; see
			// DragAlongLayerMaskNames.
			dragRef.dragAlongLayerMask = LayerMaskExtensions.NamesToMask(DragAlongLayerMaskNames);
			gameObject.SendMessage("DidEnterCellEditMode", SendMessageOptions.DontRequireReceiver);
		}

		public void WillReenterGameMode()
		{
		}

		public void DidReenterGameMode()
		{
		}

		public virtual void WillLeaveGameMode()
		{
			gameObject.RemoveComponent<CellLiftEffect>();
			gameObject.RemoveComponent<CellPulseEffect>();
			gameObject.RemoveComponent<RotatableCell>();
			gameObject.RemoveComponent<DraggableObjectAlongPlane>();
			Messenger.RemoveListener(Messenger.MessageType.CellReenterEditMode, HandleCellReenterEditMode);
			gameObject.SendMessage("WillLeaveCellEditMode", SendMessageOptions.DontRequireReceiver);
		}

		public virtual void DidLeaveGameMode()
		{
			if(_item.MeshMergeController != null)
				_item.MeshMergeController.ReenableMerge();

			// An item that is not placed in the world is removed when editing ends; a placed one
			// goes back through ResetPosition.
			if (_item.IsPlacedInWorld()) 
			{
				_item.ResetPosition();
			}
			else 
			{
				_item.RemoveItem();
			}

			gameObject.SendMessage("DidLeaveCellEditMode", SendMessageOptions.DontRequireReceiver);
		}

		#endregion

		#region IGameModeNotifier implementation

		public bool IsSubscribed { get; set; }

		#endregion

		bool IsWallDeco
		{
			get
			{
				// Items with no entry in the item list count as not being wall decorations.
				var item = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(_item.ItemId);
				if (item == null) return false;
				return item.IsWallDeco;
			}
		}	
		

		#region IGameModeHandler

		public void AddHandler(GameObject obj)
		{
			obj.GetOrAddComponent(GetType());
		}

		#endregion

		private void HandleCellReenterEditMode()
		{
			_item.CommitPosition();
		}

		protected virtual string[] DragAlongLayerMaskNames
		{
			get
			{
				return IsWallDeco ? 
					new string[] {"Pathfinder", "Walls"} :
					new string[] {"Pathfinder"};
			}
		}
	}
}
