/*
 * In local board mode, a tap-and-hold on an object shows a lift arrow. Once the hold has lasted
 * long enough, it enters editable item edit mode for that object and opens the shop view. Ending
 * the tap or starting a drag before then cancels the pending lift and removes the arrow.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Diagnostics;
using System.Collections;
using Belsavel.InputHandling;
using Belsavel.GameModes;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class LocalBoardModeHandler : MonoBehaviour, IBeginDragHandler, IGameModeHandler, IGameModeListener<LocalBoardMode>
	{
		private const int kTapAndHoldLiftDelayMs = 650;
		private const float kLiftProgressInterval = .01f;
		private const string kLiftArrowPrefab = "ItemHoldEditModeView";
		private GameObject _arrowUIObject;

		void OnObjectTapHoldStarted(TappableObject tappableObject)
		{
			if(!GameMode.IsActive<LocalBoardMode>()) return;

			ShowLiftArrow(
				()=>
				{
					IGameModeListener<EditableItemEditMode>[] newEditModeSubscribers = tappableObject.GetComponents<IGameModeListener<EditableItemEditMode>>();
					Singleton<GameModeManager>.Instance.EnableGameMode<EditableItemEditMode>(newEditModeSubscribers);
					ShopViewController.Present(new ShopViewController(), ViewPresentation.Immediate);
				});
		}
		
		void OnObjectTapEnded(TappableObject tappableObject)
		{
			if(!GameMode.IsActive<LocalBoardMode>()) return;

			// Stops the lift coroutine started by ShowLiftArrow, so its callback never runs.
			StopAllCoroutines();
			RemoveLiftArrow();
		}
		
		#region IBeginDragHandler

		public void OnBeginDrag(PointerEventData eventData)
		{
			StopAllCoroutines();	
			RemoveLiftArrow();
		}

		#endregion

		public void ShowLiftArrow(System.Action callback)
		{
			PrefabLoader.InstantiateOnObject(gameObject, kLiftArrowPrefab, (GameObject newObj) =>
			{
				// The arrow reference is stored whenever the loader invokes this callback;
				// RemoveLiftArrow destroys the arrow only once the reference is set.
				_arrowUIObject = newObj;
			});
			StartCoroutine(CheckForSuccessfulLift(callback));
		}

		private IEnumerator CheckForSuccessfulLift(System.Action callback)
		{
			Stopwatch arrowWatch = new Stopwatch();
			arrowWatch.Start();

			// WaitForSeconds cannot resume sooner than the next frame, so the callback runs at the
			// first check after 650 ms have passed, which may be up to a frame late.
			while(arrowWatch.ElapsedMilliseconds < kTapAndHoldLiftDelayMs)
			{
				yield return new WaitForSeconds(kLiftProgressInterval);
			}

			callback();
			RemoveLiftArrow();
		}

		private void RemoveLiftArrow()
		{
			if(_arrowUIObject != null)
			{
				Destroy(_arrowUIObject);
				_arrowUIObject = null;
			}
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
