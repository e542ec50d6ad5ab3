/*
 * While wall edit mode is active, limits the camera controller's layer mask to the Walls layer and
 * restores the previous mask on leaving. Leaving also removes the drag component from the object,
 * and entry and exit are announced to other components on the object by message.
 */
using System.Diagnostics;
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.Core;
using Belsavel.CameraTools;
using Belsavel.Items;

namespace Belsavel.Game
{
	public class WallEditModeHandler : MonoBehaviour, IGameModeHandler, IGameModeListener<WallEditMode>
	{
		private Stopwatch _arrowWatch;
		private GameObject _arrowUIObject;
		/// <summary>
		/// Static, so the Walls mask lookup runs only for the first instance and the result is
		/// shared by every instance.
		/// </summary>
		private static LayerMask? _masks;
		private LayerMask _prevMasks;

		private void Awake()
		{
			_masks = _masks ?? LayerMask.GetMask("Walls");
		}
		
		private void OnDestroy()
		{
			// Restores the saved mask only while the camera still uses the Walls mask, so a
			// mid-mode destroy does not leave the camera limited.
			if(CameraController.GetLayerMask() == _masks.Value)
				CameraController.SetLayerMask(_prevMasks);
		}

		#region IGameModeListener

		public void WillEnterGameMode()
		{
			
		}

		public void DidEnterGameMode()
		{
			_prevMasks = CameraController.GetLayerMask();
			CameraController.SetLayerMask(_masks.Value);
			gameObject.SendMessage("DidEnterWallEditMode", SendMessageOptions.DontRequireReceiver);
		}

		public void WillReenterGameMode()
		{
		}

		public void DidReenterGameMode()
		{
		}

		public void WillLeaveGameMode()
		{
			gameObject.RemoveComponent<DraggableObjectAlongPlane>();
			gameObject.SendMessage("WillLeaveWallEditMode", SendMessageOptions.DontRequireReceiver);
		}

		public void DidLeaveGameMode()
		{
			CameraController.SetLayerMask(_prevMasks);
			gameObject.SendMessage("DidLeaveWallEditMode", SendMessageOptions.DontRequireReceiver);
		}

		#endregion
		#region IGameModeNotifier implementation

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
