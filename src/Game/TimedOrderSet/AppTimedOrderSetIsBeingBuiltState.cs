/*
 * Animator state for a board under construction. On entry it adds a progress view and shows a
 * progress bar. While active it feeds the time left into the animator each frame. It redraws the
 * bar whenever the cell reloads its item, and it undoes each of these steps on exit.
 */
using UnityEngine;
using Belsavel.CellBoard;

namespace Belsavel.Game.TimedOrderSet
{
  public class AppTimedOrderSetIsBeingBuiltState : AppTimedOrderSetStateMachineBehaviour
  {
    private ProgressBarViewController _progressBarViewController;
    
    public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
      ContextualCellBehaviour.AddContextualCellBehaviour<TimedOrderSetProgressViewController>( TimedOrderSetBehaviour );
      ShowBoardProgressBar();
      StartListeningForItemLoaded();

      base.OnStateEnter( animator, stateInfo, layerIndex );
    }
    
    public override void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
      // Updates "TimeLeft" every frame so the animator's transitions can react when construction
      // ends.
      animator.SetFloat( "TimeLeft", TimedOrderSetBehaviour.BoardProgressTimeLeft );
    }
    
    public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
      ContextualCellBehaviour.RemoveContextualCellBehaviour<TimedOrderSetProgressViewController>( TimedOrderSetBehaviour );
      HideBoardProgressBar();
      StopListeningForItemLoaded();
    }

    /// <summary>
    /// Reuses the existing controller when there is one and presents it again either way, so it can
    /// run again after an item reload.
    /// </summary>
    private void ShowBoardProgressBar()
    {
      if ( null == _progressBarViewController )
      {
        _progressBarViewController =
          new ProgressBarViewController( TimedOrderSetBehaviour.gameObject, TimedOrderSetBehaviour.BoardProgressTimeLeft, TimedOrderSetBehaviour.BoardProgressMaturity );
      }
      ProgressBarViewController.PresentWithViewInObject( _progressBarViewController );
    }

    private void HideBoardProgressBar()
    {
      if ( null != _progressBarViewController )
      {
        _progressBarViewController.SetActive( false );
        // Clearing the reference makes the next entry build a new bar with the timing values at
        // that moment.
        _progressBarViewController = null;
      }
    }
    
    private void StartListeningForItemLoaded()
    {
      Cell cell = TimedOrderSetBehaviour.GetComponent<Cell>();
      if ( null != cell )
      {
        cell.CellItemLoaded += HandleCellItemLoaded;
      }
    }
    
    private void StopListeningForItemLoaded()
    {
      Cell cell = TimedOrderSetBehaviour.GetComponent<Cell>();
      if ( null != cell )
      {
        cell.CellItemLoaded -= HandleCellItemLoaded;
      }
    }
    
    private void HandleCellItemLoaded( Cell sender )
    {
      ShowBoardProgressBar();
    }
  }
}
