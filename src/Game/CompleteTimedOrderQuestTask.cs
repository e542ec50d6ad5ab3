/*
 * Quest task that counts completed timed orders: while attached it listens for the shared
 * TimedOrdersetCompleteOrderEvent and adds one to its progress for each event received.
 */
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Core.Utils;

using Belsavel.Assets;

using Belsavel.Events;
using Belsavel.Quests;

using UnityEngine;

namespace Belsavel.Game
{
	public class CompleteTimedOrderQuestTask : QuestTask
	{
		public CompleteTimedOrderQuestTask (QuestTaskMessage message, IQuest quest) : base (message, quest) {}
        
        // QuestTask methods
        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(TimedOrdersetCompleteOrderEvent.GetSharedEvent(), this);
        }
        
		public override void DetachFromEvents()
		{
			EventManager.DetachListenerForEvent(TimedOrdersetCompleteOrderEvent.GetSharedEvent(), this);
		}
        
        /// <summary>
        /// The event is not inspected, so each delivery counts as exactly one completed order;
        /// returning true reports it as handled.
        /// </summary>
        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            SetProgress(GetProgress() + 1);
            
            return true;
        }
        
        public override QuestTaskType GetTaskType()
        {
            return AppQuestTaskType.QuestTaskCompleteTimedOrder;
        }
        
        /// <summary>
        /// NeverSend means progress changes of this task raise no change event.
        /// </summary>
        protected override void SetSendChangeEventMode()
        {
            _sendCEMode = SendQTChangeEventMode.NeverSend;
        }
	}
}
