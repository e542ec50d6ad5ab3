/*
 * Shows the timed order set tutorial dialog. When the player chooses to go, it raises
 * OnShowTimedOrderSetUI and moves the camera to the cell holding the order set item. The header
 * text is chosen from the tutorial flag in the creation callback, just before Configure reads it.
 * If the camera is flagged as moving, centring and highlighting wait for the zoom-undo finished
 * event instead of running at once. DoGameActions is static and removes itself from that static
 * event on entry.
 */
using Belsavel.UI;
using UnityEngine;
using System;
using Belsavel.Actions;
using Belsavel.Core;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
    public class TimedOrderSetTutorialViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        TimedOrderSetTutorialView _tutorialView;
        bool _isTutorial;
        bool _goToTimedOrderUI = true;
        bool _isCameraMoving;
        string _dialogHeaderText;

        public TimedOrderSetTutorialViewController(bool isTutorial = true, bool goToTimedOrderUI = true, bool cameraMoving = false)
        {
            _isTutorial = isTutorial;
            _goToTimedOrderUI = goToTimedOrderUI;
            _isCameraMoving = cameraMoving;
        }

        public static event Action OnShowTimedOrderSetUI = delegate {};

        public string DialogHeaderText
        {
            get { return _dialogHeaderText; }
        }

        public bool GoToTimedOrderUI
        {
            get { return _goToTimedOrderUI; }
        }

        static void DoGameActions()
        {
			// Unsubscribing first means each zoom-undo completion triggers at most one run; when
			// no handler is attached, the removal does nothing.
			GameActionZoomToPosition.CameraUndoZoomedToPositionFinished -= DoGameActions;
            var cell = Cell.GetCellWithItemId(GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrdersetItemId);
            // When no cell holds the order set item, nothing is centred or highlighted.
            if (cell == null)
            {
                 return;
            }

            var highlightCell = new GameActionHighlightTransform(cell.transform, true);
            var centerOnCell = new GameActionCenterCameraOnTransform(cell.transform);

            // Frame one waits, frame two centres the camera, and frame three highlights, so the
            // highlight is issued after the centring.
            CoroutineHelper.WaitOneFrame(() =>
            {
                CoroutineHelper.WaitOneFrame(() =>
                { 
                    centerOnCell.Execute();
                    CoroutineHelper.WaitOneFrame(highlightCell.Execute);
                });
            });
        }

        public static void Present(TimedOrderSetTutorialViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("TimedOrderSetTutorialDialog", (Dialog dialog) =>
            {
                // Must run before Configure, which copies DialogHeaderText into the header label.
                SetDialogHeader();
                _tutorialView = dialog.GetComponent<TimedOrderSetTutorialView>();
                _tutorialView.Configure(this);

                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }

        public void ShowTimedOrderSetUI()
        {
            // With going disabled, the press does nothing; the view also hides the go button in
            // that case.
            if (_goToTimedOrderUI)
            {
                OnShowTimedOrderSetUI();
                MoveToTimedOrderCell();
            }
        }

        void SetDialogHeader()
        {
            if (_isTutorial)
            {
                _dialogHeaderText = AppSharedStrings.TimedOrderSetTutorialHeader1;
            }
            else
            {
                _dialogHeaderText = AppSharedStrings.TimedOrderSetTutorialHeader2;
            }
        }

        void MoveToTimedOrderCell()
		{
			if (_isCameraMoving) 
			{
				// The flag is cleared so only the first press waits for the camera event; later
				// presses run DoGameActions at once.
				_isCameraMoving = false;
				// Removing before adding keeps at most one subscription of the static
				// DoGameActions, however many times this runs before the event fires.
				GameActionZoomToPosition.CameraUndoZoomedToPositionFinished -= DoGameActions;
				GameActionZoomToPosition.CameraUndoZoomedToPositionFinished += DoGameActions;
			} 
			else 
			{
				DoGameActions ();
			}
		}
    }
}
