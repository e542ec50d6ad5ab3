/*
 * Single shared event raised when one timed order is completed; GetSharedEvent creates it lazily
 * with double checked locking so all callers, including the quest task, get the same instance.
 */
using System;

using Belsavel.Events;

namespace Belsavel.Game
{
    class TimedOrdersetCompleteOrderEvent : IEvent
	{
		private static TimedOrdersetCompleteOrderEvent _sharedEvent;
		private static System.Object _lock = new System.Object();
		
		#region --- IEvent ---
		public static TimedOrdersetCompleteOrderEvent GetSharedEvent()
		{
			if(_sharedEvent == null)
			{
				lock (_lock)
				{
					if (_sharedEvent == null)
					{
						_sharedEvent = new TimedOrdersetCompleteOrderEvent();
					}
				}
			}
			
			return _sharedEvent;
		}
		
		public string GetEventIdentifier()
		{
			return ("TimedOrdersetCompleteOrderEvent");
		}
		#endregion
	}
}
