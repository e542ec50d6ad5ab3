namespace Belsavel.Game
{
    /// <summary>
    /// The state of the arrow on the HUD's quest button: which status it points out, and whether
    /// it has played for that status. It plays once per status change.
    /// </summary>
    public class QuestArrowModel
    {
        public enum QuestStatus
        {
            None,
            HasNew,
            InProgress
        }

        private bool _hasPlayed;

        public QuestStatus Status { get; private set; }

        public bool ShouldShowArrow
        {
            get { return Status != QuestStatus.None && _hasPlayed == false; }
        }

        /// <summary>
        /// A new status lets the arrow play again; the same status changes nothing.
        /// </summary>
        public void SetStatus(QuestStatus status)
        {
            if (status != Status)
            {
                Status = status;
                _hasPlayed = false;
            }
        }

        public void ArrowPlayed()
        {
            _hasPlayed = true;
        }
    }
}
