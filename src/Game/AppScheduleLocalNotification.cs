/*
 * Holds a local notification's text, summary, priority, category, id and delay for the scheduler,
 * with the text built from a string key and format arguments. ReloadNotification refills these
 * fields so an instance can be reused, and the constructor goes through it.
 */
using System;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class AppScheduleLocalNotification : ILocalNotification
	{
		private int _timeRemaining;
		
		private int _id;
		
		private int _priority;
		
		private int _category;
		
		private string _msg;
		
		private string _summaryText;
		
		public AppScheduleLocalNotification(int priority, int category, int timeRemaining, int id, string stringKey, params object[] args)
		{
			this.ReloadNotification(priority, category, timeRemaining, id, stringKey, args);
		}
		
		public void ReloadNotification(int priority, int category, int timeRemaining, int id, string stringKey, params object[] args)
		{
			this._timeRemaining = timeRemaining;
			this._id = id;
			this._priority = priority;
			this._category = category;
			this._msg = AppStrings.Instance.StringForKey(stringKey, args);
			// Only these five categories set a summary. Any other category, such as the order
			// board one, leaves _summaryText untouched: it stays null on a new instance and keeps
			// its old value on a reload.
			switch (this._category) {
			case LocalNotificationCategory.kCooking:
				this._summaryText = AppStrings.Instance.StringForKey(AppNotificationStringKeys.kCookingSummary);
				break;
			case LocalNotificationCategory.kGrocer:
				this._summaryText = AppStrings.Instance.StringForKey(AppNotificationStringKeys.kGrocerSummary);
				break;
			case LocalNotificationCategory.kConstruction:
				this._summaryText = AppStrings.Instance.StringForKey(AppNotificationStringKeys.kConstructionsSummary);
				break;
			case LocalNotificationCategory.kExpansion:
				this._summaryText = AppStrings.Instance.StringForKey(AppNotificationStringKeys.kExpansionSummary);
				break;
			case LocalNotificationCategory.kSpecialCharacter:
				this._summaryText = AppStrings.Instance.StringForKey(AppNotificationStringKeys.kSpecialCustomersSummary);
				break;
			}
		}
		
		public int Category {
			get {
				return this._category;
			}
		}
		
		public int Priority {
			get {
				return this._priority;
			}
		}
		
		public int Id {
			get {
				return this._id;
			}
		}
		
		public string SummaryText {
			get {
				return this._summaryText;
			}
		}
		
		public string NotificationMessage {
			get {
				return this._msg;
			}
		}
		
		public int TimeRemaining {
			get {
				return this._timeRemaining;
			}
		}
		
		/// <summary>
		/// Read from AppConstants on each access rather than stored per notification.
		/// </summary>
		public string Header {
			get {
				return AppConstants.Instance.NotificationHeader;
			}
		}
		
		/// <summary>
		/// Neither the constructor nor ReloadNotification sets this, so it keeps whatever was last
		/// assigned.
		/// </summary>
		public int Type { get; set; }
	}
}
