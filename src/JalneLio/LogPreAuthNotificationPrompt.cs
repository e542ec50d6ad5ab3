/*
 * Defines the record and tracker for pre-authorization prompt events. The data class holds five
 * fields, and the tracker names the category, the data type and the schema key order.
 * ConstructArrayWithTrackData turns a record into strings in that same order.
 */
using System;
using System.Collections.Generic;

namespace Belsavel.JalneLio {
    /***
     * LogPreAuthNotificationTrackData
     *
     * For 'preauth' category log
     */
    public class LogPreAuthNotificationTrackData:JalneLioTrackData {

        public string Game {
            get;
            set;
        }
        public string ViewName {
            get;
            set;
        }
        public string ChannelContext {
            get;
            set;
        }
        public string Status {
            get;
            set;
        }
        public int Level {
            get;
            set;
        }
    }

    /***
     * LogPreAuthNotificationTracker
     *
     * For 'preauth' category log
     */
    public class LogPreAuthNotificationTracker:JalneLioTracker {
        
        /// <summary>
        /// AppPreAuthNotificationPromptHelper passes this category to fetch a
        /// LogPreAuthNotificationTrackData instance.
        /// </summary>
        public const string CAT_PRE_AUTH_NOTIFICATION = "com.belsavel.prod.preauth";
        
        #region Override Static
        public override bool UseExtendedTrackId {
            get {
                return true;
            }
        }
        public override System.Type TrackDataClass {
            get {
                return typeof(LogPreAuthNotificationTrackData);
            }
        }
        /// <summary>
        /// A new list is built on each read, and its order must match the values produced by
        /// ConstructArrayWithTrackData.
        /// </summary>
        public override List<string> SchemaKeyArray {
            get {
                return new List<string>() {
                    "Game",
                    "ViewName",
                    "ChannelContext",
                    "Status",
                    "Level"
                };
            }
        }
        public override List<string> ConstructArrayWithTrackData (JalneLioTrackData trackData)
        {
            // The cast throws InvalidCastException if the tracker is handed any other track data
            // type.
            LogPreAuthNotificationTrackData data = (LogPreAuthNotificationTrackData)trackData;
            // Null strings become empty and Level is converted with ToString, so the list always
            // has five entries.
            return new List<string>() {
                data.Game == null ? string.Empty : data.Game,
                data.ViewName == null ? string.Empty : data.ViewName,
                data.ChannelContext == null ? string.Empty : data.ChannelContext,
                data.Status == null ? string.Empty : data.Status,
                data.Level.ToString()
            };
        }
        #endregion
    }
}
