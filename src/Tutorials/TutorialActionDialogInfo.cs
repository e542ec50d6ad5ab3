using UnityEngine;

namespace Belsavel.Tutorials
{
    /// <summary>
    /// The exit of a tutorial step that opens a dialog: the player closes it, or the message's
    /// autoAdvanceTime (if any) passes from StartAutoAdvanceTimer.
    /// </summary>
    public class TutorialActionDialogInfo
    {
        private readonly float _autoAdvanceTime;
        private readonly ITutorialActionDialogDataSource _dataSource;
        private float _timerStart = -1f;

        public TutorialActionDialogInfo(TutorialActionMessage message, ITutorialActionDialogDataSource dataSource)
        {
            _autoAdvanceTime = message.autoAdvanceTime;
            _dataSource = dataSource;
        }

        public void StartAutoAdvanceTimer()
        {
            _timerStart = Time.time;
        }

        public bool IsExitConditionMet()
        {
            return _dataSource.IsViewDismissed || (_autoAdvanceTime > 0f && _timerStart >= 0f && Time.time - _timerStart >= _autoAdvanceTime);
        }
    }
}
