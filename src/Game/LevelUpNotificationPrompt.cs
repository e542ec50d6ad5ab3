/*
 * Decides on each level change whether to show the pre-authorization prompt, at most once per
 * session; a session restarts when the app resumes from pause. Levels named in the schedule
 * qualify. Levels above the schedule's highest entry qualify only from the minimum level up.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class LevelUpNotificationPrompt : MonoBehaviour {
        const string kTrackViewNamePostTutorial = "PreAuthPostTutorial";
        const string kTrackStatus = "view";

        bool _newSession = true;

        AppPreAuthNotificationPromptHelper _promptHelper = new AppPreAuthNotificationPromptHelper();

        void Awake() {
            Destroy(this);
        }

        void OnDestroy() {
            Destroy(this);
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus == true) {
                return;
            }
            _newSession = true;
        }

        void OnUserLevelChanged(int level) {
            if (ShouldShowNotificationPrompt(level)) {
                if (_promptHelper.PromptPreAuthWithSettings(() => {})) {
                    _promptHelper.LogTrackEvent(kTrackViewNamePostTutorial, kTrackStatus);
                    _newSession = false;
                }
            }
        }

        /// <summary>
        /// With schedule {5, 10, 15} and minimum 20, level 10 qualifies, 12 fails as below 15, 17
        /// fails as below 20, and 22 qualifies. An empty schedule leaves the maximum at -1, so only
        /// the minimum applies.
        /// </summary>
        bool ShouldShowNotificationPrompt(int userLevel) {
            if (!_newSession) {
                return false;
            }

            int [] levelSchedule = AppConstants.Instance.PreAuthNotificationLevelSchedule;
            int maxLevelInSchedule = -1;
            for (int i = 0; i < levelSchedule.Length; i++) {
                int level = levelSchedule[i];
                if (userLevel == level) {
                    return true;
                }
                 if (maxLevelInSchedule < level) {
                    maxLevelInSchedule = level;
                }
            }

            if (userLevel < maxLevelInSchedule) {
                return false;
            }

            return userLevel >= AppConstants.Instance.PreAuthNotificationMinLevel;
        }
    }
}
