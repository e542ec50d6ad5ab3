/*
 * Presents the expired-quest dialog for one quest and records that the player saw it. The
 * constructor copies the quest's id, title and expiration message up front, and Present queues
 * ShowView with the ViewPresentationManager. ShowView reuses or creates the dialog and configures
 * QuestExpiredView with this controller, and OnViewDismiss undoes that setup. Closing goes through
 * CloseDialog, which completes the expired quest before hiding the dialog.
 */
using Belsavel.Quests;

using Belsavel.UI;
using UnityEngine;
using Belsavel.Core;


namespace Belsavel.Game
{
    public class QuestExpiredViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private ReusableDialog _reusableDialog;
        private QuestExpiredView _questExpiredView;
        private ExpirationViewMessage _questExpirationViewMessage;
        private string _questTitle;
        private int _questId;
        
        public QuestExpiredViewController(IQuest questItem) {
		    _questId = questItem.Id;
		    _questExpirationViewMessage = questItem.GetData().expirationView;
		    _questTitle = questItem.GetData().title;
	    }

	    public static void Present(QuestExpiredViewController controller, ViewPresentation type) {
		    Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
	    }

        private void ShowView() {
		    Snapshotter.MainCanvasSnapshotter.PauseAndDisplay();
		    ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableDialog>("QuestExpiredDialog", delegate(ReusableDialog view) {   
                _questExpiredView = view.GetComponent<QuestExpiredView>();
                // The title is built from the stored quest title, so a quest titled "Harvest"
                // shows "Harvest Expired!".
                _questExpiredView.Configure(new QuestExpiredViewConfig() {
				    controller = this,
                    guideImage = _questExpirationViewMessage.image,   
                    title = string.Format("{0} Expired!", _questTitle),
                    description = _questExpirationViewMessage.text
                });
                _reusableDialog = view;

			    view.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
				view.GetOrAddComponent<SnapshotRemovalBehavior>();

			    // Subscribing before Show lets this controller receive the dismiss event for this
			    // showing.
			    _reusableDialog.SubscribeToViewEvents(this);
			    _reusableDialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view) {
            // Remove(ShowView) matches the entry pushed in Present, because delegates with the
            // same target and method compare equal.
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);

			_reusableDialog.RemoveComponent<AndroidBackDefaultHideBehavior>();
			_reusableDialog.RemoveComponent<SnapshotRemovalBehavior>();

            _reusableDialog.UnsubscribeToViewEvents(this);
            _reusableDialog = null;
        }
	    
        public void CloseDialog() {
            SeenQuestExpiredView();
            // The quest is completed even when the dialog is already gone, since only the hide is
            // guarded.
            if (_reusableDialog != null) {
                _reusableDialog.Hide();
            }
        }

        private void SeenQuestExpiredView() {
            Singleton<QuestUIManager>.Instance.CompleteExpiredQuest(_questId, false);
        }
	}
}
