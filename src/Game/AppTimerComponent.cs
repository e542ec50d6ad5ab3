using Belsavel.EntityComponentSystem;

namespace Belsavel.Game
{
    /// <summary>
    /// The timer of an entity, read from and written to its AppTimerComponentMessage (times in
    /// seconds as TimeUtils.Now).
    /// </summary>
    public class AppTimerComponent : S8Component<AppTimerComponentMessage>
    {
        public long StartTime
        {
            get { return Message.startTime; }
            set { Message.startTime = value; }
        }

        public long Timeout
        {
            get { return Message.timeout; }
            set { Message.timeout = value; }
        }

        public long Cooldown
        {
            get { return Message.cooldown; }
            set { Message.cooldown = value; }
        }

        public bool Started
        {
            get { return Message.started; }
        }
    }
}
