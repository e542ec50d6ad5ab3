/*
 * While board design mode is active, a tap on an object switches the game into editable item edit
 * mode for that object, passing the object's edit-mode listener components as the new subscribers.
 * AddHandler lets the mode system attach this component to a game object.
 */
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class BoardDesignModeHandler : MonoBehaviour, IGameModeHandler, IGameModeListener<BoardDesignMode>
	{
		void BoardDesignModeOnObjectTapEnded(TappableObject tappableObject)
		{
			// Taps in any other mode are ignored.
			if(!GameMode.IsActive<BoardDesignMode>()) return;
			
			IGameModeListener<EditableItemEditMode>[] newEditModeSubscribers = tappableObject.GetComponents<IGameModeListener<EditableItemEditMode>>();
			Singleton<GameModeManager>.Instance.EnableGameMode<EditableItemEditMode>(newEditModeSubscribers);
		}
		

		#region IGameModeListener

		public void WillEnterGameMode()
		{
		}

		public void DidEnterGameMode()
		{
		}

		public void WillReenterGameMode()
		{
		}

		public void DidReenterGameMode()
		{
		}

		public void WillLeaveGameMode()
		{
		}

		public void DidLeaveGameMode()
		{
		}

		public bool IsSubscribed { get; set; }

		#endregion

		#region IGameModeHandler

		public void AddHandler(GameObject obj)
		{
			obj.GetOrAddComponent(GetType());
		}

		#endregion
	}
}
