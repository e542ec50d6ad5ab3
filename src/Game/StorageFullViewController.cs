/*
 * Shows the storage-full slider by reusing or creating a ReusableView, queued through
 * ViewPresentationManager. An upgrade tap hides the slider and opens the storage dialog for the
 * default storage cell. On dismiss, the controller removes the queued show callback, runs the
 * caller's action and unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Belsavel.JalneLio;
using Belsavel.Core;
using Belsavel.Safety;
using Belsavel.UI;
using Belsavel.InputHandling;
using Belsavel.CellBoard;
using Belsavel.Actions;
using Belsavel.UI.Animation;

namespace Belsavel.Game {
	public class StorageFullViewController : IViewEventSubscriber, IViewDismissSubscriber {
		ReusableView _reusableSliderView;

		System.Action _onDismissAction;

		/// <summary>
		/// The action is invoked in OnViewDismiss without a null check, so callers must pass a
		/// non-null action.
		/// </summary>
		public StorageFullViewController(System.Action onDismissAction) {
			_onDismissAction = onDismissAction;
		}

		public static void Present(StorageFullViewController controller, ViewPresentation type) {
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
		}

		void ShowView() {
			Belsavel.UI.ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("StorageFullSlider", delegate(ReusableView reusableView) {
				_reusableSliderView = reusableView;

				StorageFullView fullView = reusableView.GetComponent<StorageFullView>();
				fullView.Configure(this);
				_reusableSliderView.SubscribeToViewEvents(this);
				_reusableSliderView.Show();
			});
		}

		public void OnViewDismiss(GameObject view) {
			Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
			_onDismissAction();
			view.GetComponent<ReusableView>().UnsubscribeToViewEvents(this);
		}

		public void CloseSlider() {
			if (_reusableSliderView != null) {
				_reusableSliderView.Hide();
				// Clearing the reference makes later CloseSlider calls do nothing.
				_reusableSliderView = null;
			}
		}

		public void OnUpgradeTapped() {
			CloseSlider();
			ShowStorageView();
		}

		/// <summary>
		/// The storage dialog opens with the plain constructor, so its upgrade button is not
		/// highlighted.
		/// </summary>
		void ShowStorageView() {
			var storageBehaviour = BoardStorageManager.Instance.GetDefaultStorageCell();
			var storageController = new StorageViewController(storageBehaviour);
			StorageViewController.Present(storageController, ViewPresentation.Immediate);
		}
	}
}
