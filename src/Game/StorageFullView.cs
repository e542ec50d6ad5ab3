/*
 * View on the storage-full slider that forwards upgrade and close taps to its controller. It
 * subscribes to the show/hide helper in Awake, unsubscribes on destroy, and drops its controller
 * when the view is dismissed.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.JalneLio;
using Belsavel.Core;
using Belsavel.Safety;
using Belsavel.UI;
using Belsavel.InputHandling;
using Belsavel.CellBoard;
using Belsavel.Actions;
using Belsavel.UI.Animation;

namespace Belsavel.Game {
	public class StorageFullView : MonoBehaviour, IConfigurable<StorageFullViewController>, IViewEventSubscriber, IViewDismissSubscriber {
		StorageFullViewController _controller;

		void Awake() {
			this.GetRequiredComponent<ViewShowHideHelper>().Subscribe(this);
		}
		
		void OnDestroy() {
			this.GetRequiredComponent<ViewShowHideHelper>().Unsubscribe(this);
		}

		public void Configure(StorageFullViewController controller) {
			_controller = controller;
		}

		public void OnViewDismiss(GameObject view) {
			_controller = null;
		}

		public void OnUpgradeTapped() {
			_controller.OnUpgradeTapped();
		}

		public void OnCloseSlider() {
			_controller.CloseSlider();
		}
	}
}
