/*
 * Drives the last-chance confirmation dialog. The constructor stores the reward text and the
 * purchaseConfirm mode, and Present queues ShowView. ShowView configures
 * QuestLastChanceConfirmView and shows the reused dialog, and OnViewDismiss tears that setup down.
 * Each button press hides the dialog and then runs one of two callbacks supplied by the caller.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;
using System;

namespace Belsavel.Game
{
	public class QuestLastChanceConfirmViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		/// <summary>
		/// Both callbacks start as no-op lambdas, so the button handlers can invoke them without a
		/// null check when no setter was called.
		/// </summary>
		private System.Action _onConfirmClose = () => {};
		private System.Action _onCancelClose = () => {};

		private ReusableDialog _reusableDialog;
		private QuestLastChanceConfirmView _questLastChanceConfirmView;

		private string _rewardName;
		private string _rewardImage;
		private string _rewardInfo;
		private bool _purchaseConfirm;

		public QuestLastChanceConfirmViewController(string rewardName, string rewardImage, string rewardInfo, bool purchaseConfirm) {
			_rewardName = rewardName;
			_rewardImage = rewardImage;
			_rewardInfo = rewardInfo;
			_purchaseConfirm = purchaseConfirm;
		}

		public void SetOnConfirmClose(System.Action onConfirmCloseCallback) {
			_onConfirmClose = onConfirmCloseCallback;
		}

		public void SetOnCancelClose(System.Action onCancelCloseCallback) {
			_onCancelClose = onCancelCloseCallback;
		}

		public static void Present(QuestLastChanceConfirmViewController controller, ViewPresentation type) {
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
		}

		private void ShowView() {
			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableDialog>("QuestLastChanceConfirmDialog", delegate(ReusableDialog view) {   
                _questLastChanceConfirmView = view.GetComponent<QuestLastChanceConfirmView>();
                _questLastChanceConfirmView.Configure(new QuestLastChanceConfirmViewConfig() {
					controller = this,
					purchaseConfirm = _purchaseConfirm,
                    rewardItemName = _rewardName,
                    rewardItemImage = _rewardImage,
					rewardItemInfo = _rewardInfo
                });

                _reusableDialog = view;
				
				view.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
				view.GetOrAddComponent<SnapshotRemovalBehavior>();

			    // The controller subscribes before Show so that the dismiss event for this showing
			    // reaches OnViewDismiss.
			    _reusableDialog.SubscribeToViewEvents(this);
			    _reusableDialog.Show();
            });
		}

		public void OnViewDismiss(GameObject view) {
            // This drops the pushed ShowView entry; a method-group delegate with the same target
            // and method compares equal to the one pushed in Present.
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);

			_reusableDialog.RemoveComponent<AndroidBackDefaultHideBehavior>();
			_reusableDialog.RemoveComponent<SnapshotRemovalBehavior>();

            _reusableDialog.UnsubscribeToViewEvents(this);
            _reusableDialog = null;
        }
	    
        /// <summary>
        /// The dialog is hidden before the callback runs, and the callback still runs when
        /// _reusableDialog is already null.
        /// </summary>
        public void OnClosePressed() {
			CloseDialog();
			_onConfirmClose();
        }

		public void OnCancelPressed() {
			CloseDialog();
			_onCancelClose();
		}

		private void CloseDialog() {
			if (_reusableDialog != null) {
				_reusableDialog.Hide();
			}
		}

    }
}
