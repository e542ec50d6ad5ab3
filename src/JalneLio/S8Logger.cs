using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using S8Debug.LoggerNameSpace;

namespace Belsavel.JalneLio
{
    /// <summary>
    /// The tracking log. Each category has one registered tracker. GetTrackDataWithCategory hands
    /// out a new record of that tracker's TrackDataClass, and the record's Send writes one row of
    /// schema key/value pairs to the log, tagged with the environment and category.
    /// </summary>
    public class S8Logger : Singleton<S8Logger>
    {
        private readonly Dictionary<string, S8LogTracker> _trackers = new Dictionary<string, S8LogTracker>();
        private readonly string _sessionId = Guid.NewGuid().ToString("N");
        private S8LogEnv _environment = S8LogEnv.S8LogEnvQA;
        private int _rowCount;

        private string EnvironmentName
        {
            get { return _environment == S8LogEnv.S8LogEnvProd ? "Prod" : "QA"; }
        }

        public void SetupWithEnvironment(S8LogEnv environment)
        {
            _environment = environment;
        }

        /// <summary>
        /// Registers the tracker for a category, replacing any earlier one. Throws if the tracker's
        /// TrackDataClass is not an S8LogTrackData that can be created.
        /// </summary>
        public void RegisterTracker(S8LogTracker tracker, string category)
        {
            if (tracker == null)
                throw new ArgumentNullException("tracker");
            if (string.IsNullOrEmpty(category))
                throw new ArgumentException("A tracker needs a category", "category");
            Type dataClass = tracker.TrackDataClass;
            if (dataClass == null || dataClass.IsAbstract || !typeof(S8LogTrackData).IsAssignableFrom(dataClass))
                throw new ArgumentException(tracker.GetType().Name + " does not name a track data class", "tracker");

            _trackers[category] = tracker;
        }

        /// <summary>
        /// A new record for the category, bound to its tracker. Null if no tracker is registered for
        /// the category or if its records are not a T.
        /// </summary>
        public T GetTrackDataWithCategory<T>(string category) where T : S8LogTrackData
        {
            S8LogTracker tracker;
            if (category == null || !_trackers.TryGetValue(category, out tracker))
            {
                Debug.LogWarning("S8Log: no tracker registered for " + category);
                return null;
            }

            T trackData = Activator.CreateInstance(tracker.TrackDataClass) as T;
            if (trackData == null)
            {
                Debug.LogError(string.Format("S8Log: {0} tracks {1}, not {2}", category, tracker.TrackDataClass.Name, typeof(T).Name));
                return null;
            }
            trackData.Bind(this, tracker, category);
            return trackData;
        }

        /// <summary>
        /// Writes a row whose values match the tracker's schema keys position by position. A row of
        /// any other length is refused.
        /// </summary>
        internal void WriteRow(string category, S8LogTracker tracker, List<string> row)
        {
            List<string> keys = tracker.SchemaKeyArray;
            if (row == null || row.Count != keys.Count)
            {
                Debug.LogError(string.Format("S8Log: {0} row has {1} values for {2} keys; not sent", category, row == null ? 0 : row.Count, keys.Count));
                return;
            }

            _rowCount++;
            string trackId = tracker.UseExtendedTrackId ? _sessionId + "-" + _rowCount : _rowCount.ToString();
            StringBuilder line = new StringBuilder();
            line.AppendFormat("S8Log [{0}] {1} #{2}:", EnvironmentName, category, trackId);
            for (int i = 0; i < keys.Count; i++)
            {
                line.Append(i == 0 ? " " : ", ").Append(keys[i]).Append('=').Append(row[i]);
            }
            Debug.Log(line.ToString());
        }

        /// <summary>
        /// Writes a message of the given level (S8Log's calls).
        /// </summary>
        internal void Write(S8LogLevels level, string message)
        {
            string line = string.Format("S8Log [{0}] {1}", EnvironmentName, message);
            switch (level)
            {
                case S8LogLevels.Error:
                    Debug.LogError(line);
                    break;
            }
        }
    }
}
