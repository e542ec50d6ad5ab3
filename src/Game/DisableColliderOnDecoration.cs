/*
 * Turns the object's collider off when editable item edit mode or board design mode is entered,
 * and back on when either begins to leave, so the decoration does not take hits while editing.
 */
using Belsavel.Core;
using UnityEngine;
using Belsavel.GameModes;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
	public class DisableColliderOnDecoration : MonoBehaviour, IGameModeListener<EditableItemEditMode>
	{
		private Collider _collider;
		private void Awake()
		{
			_collider = this.GetRequiredComponent<Collider>();
			EditableItemEditMode.AddListener(this);
			BoardDesignMode.OnBoardDesignModeEntered += DidEnterGameMode;
			BoardDesignMode.OnBoardDesignModeWillLeave += WillLeaveGameMode;
		}

		private void OnDestroy()
		{
			EditableItemEditMode.RemoveListener(this);
			// The board design events are static, so they keep a reference to this component until
			// they are removed here.
			BoardDesignMode.OnBoardDesignModeEntered -= DidEnterGameMode;
			BoardDesignMode.OnBoardDesignModeWillLeave -= WillLeaveGameMode;
		}

		#region IGameModeListener
		public void WillEnterGameMode()
		{
		}

		public void DidEnterGameMode()
		{
			_collider.enabled = false;
		}

		public void WillReenterGameMode()
		{
		}

		public void DidReenterGameMode()
		{
		}

		public void WillLeaveGameMode()
		{
			_collider.enabled = true;
		}

		public void DidLeaveGameMode()
		{
		}

		#endregion
		#region IGameModeNotifier implementation

		public bool IsSubscribed { get; set; }

		#endregion
	}
}
