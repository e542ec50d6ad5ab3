/*
 * Animator state for a grocer whose build is on a timer. On entry it attaches the repair-progress
 * contextual behaviour, shows a progress bar and starts listening for the cell's item loads. Each
 * update passes the remaining time to the animator. On exit it undoes all three.
 */
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.Items;

namespace Belsavel.Grocer
{
    public class GrocerIsBeingBuiltStateBehaviour : GrocerStateMachineBehaviour
    {
        private ProgressBarViewController _progressBarViewController;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Game.ContextualCellBehaviour.AddContextualCellBehaviour<Game.GrocerRepairProgressViewController>(Grocer);
            ShowProgressBar();
            StartListeningForItemLoaded();
            // The base call comes last, so StateEntered fires after the setup is done.
            base.OnStateEnter(animator, stateInfo, layerIndex);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetFloat("TimeLeft", (float)Grocer.TimeLeft);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Game.ContextualCellBehaviour.RemoveContextualCellBehaviour<Game.GrocerRepairProgressViewController>(Grocer);
            HideProgressBar();
            StopListeningForItemLoaded();
        }

        public void ShowProgressBar()
        {
            // The controller is created once and then reused; later calls only present it again.
            if (_progressBarViewController == null)
            {
                _progressBarViewController = new ProgressBarViewController(Grocer.gameObject, Grocer.TimeLeft, Grocer.Maturity);
            }

            ProgressBarViewController.PresentWithViewInObject(_progressBarViewController);
        }

        public void HideProgressBar()
        {
            if (_progressBarViewController != null)
            {
                _progressBarViewController.SetActive(false);
                // Clearing the field makes the next ShowProgressBar build a new controller from
                // the current time left and maturity.
                _progressBarViewController = null;
            }
        }

        private void StartListeningForItemLoaded()
        {
            // Without a Cell component there is no subscription; the stop method mirrors this so
            // the handler is never left attached.
            var cell = Grocer.GetComponent<Cell>();
            if (cell != null)
            {
                cell.CellItemLoaded += HandleCellItemLoaded;
            }
        }

        private void StopListeningForItemLoaded()
        {
            var cell = Grocer.GetComponent<Cell>();
            if (cell != null)
            {
                cell.CellItemLoaded -= HandleCellItemLoaded;
            }
        }

        private void HandleCellItemLoaded(Cell sender)
        {
            ShowProgressBar();
        }
    }
}
