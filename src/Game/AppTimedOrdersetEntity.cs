/*
 * Wraps a timed order set message as an entity with a reward component and a timer component, and
 * hands each component its part of the message through the two IContainer implementations. The
 * properties read and write reward and timer values through GetComponent, so they rely on
 * LoadComponents having added both components.
 */
using Belsavel.Core.Utils;

using Belsavel.EntityComponentSystem;

using Belsavel.OrderEntityComponentSystem;

namespace Belsavel.Game
{
    public class AppTimedOrdersetEntity : S8Entity<AppTimedOrdersetMessage>, IContainer<RewardComponentMessage>, IContainer<AppTimerComponentMessage>
	{
		public AppTimedOrdersetEntity(AppTimedOrdersetMessage dataSource) : base(dataSource){}
		
		/// <summary>
		/// Explicit implementations let one entity serve two component message types; each
		/// component asks for its own type and gets the matching field of the message.
		/// </summary>
		RewardComponentMessage IContainer<RewardComponentMessage>.GetContainedObject()
		{
			return _dataSource.rewardComponentMessage;
		}

        AppTimerComponentMessage IContainer<AppTimerComponentMessage>.GetContainedObject()
        {
            return _dataSource.AppTimerComponentMessage;
        }
		
		public string LootEntryKey
		{
			get { return GetComponent<RewardComponent>().LootEntryKey; }
		}

        public long Cooldown
        {
            get { return GetComponent<AppTimerComponent>().Cooldown; }
            set { GetComponent<AppTimerComponent>().Cooldown = value; }
        }

        public long Timeout
        {
            get { return GetComponent<AppTimerComponent>().Timeout; }
            set { GetComponent<AppTimerComponent>().Timeout = value; }
        }

        public long StartTime
        {
            get { return GetComponent<AppTimerComponent>().StartTime; }
            set { GetComponent<AppTimerComponent>().StartTime = value; }
        }

        public bool Started
        {
            get { return GetComponent<AppTimerComponent>().Started; }
        }

		protected override void LoadComponents()
		{
		    AddComponent(new RewardComponent());
            AddComponent(new AppTimerComponent());
		}
	}
}
