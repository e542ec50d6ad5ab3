using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Tutorials
{
    /// <summary>
    /// Plays the tutorials, one at a time: a tutorial plays only if the player's data, from the
    /// "UserTutorials" key, does not list it as completed.
    /// </summary>
    public class TutorialManager : GameContextModel<UserTutorialsMessage, TutorialManager>
    {
        private const string kUserTutorialsKey = "UserTutorials";

        private int _playingTutorialId;

        protected override string DefaultKey
        {
            get { return kUserTutorialsKey; }
        }

        /// <summary>
        /// Starts the tutorial and returns true; false (nothing starts) for an id of 0 or less,
        /// while another tutorial plays, before the player's data has arrived, or when the player
        /// has completed it.
        /// </summary>
        public bool PlayTutorial(int tutorialId)
        {
            if (tutorialId <= 0 || _playingTutorialId != 0 || Data == null || Data.completedTutorialIds.Contains(tutorialId))
            {
                return false;
            }

            _playingTutorialId = tutorialId;
            Debug.Log("TutorialManager: tutorial " + tutorialId + " started");
            return true;
        }

        public bool IsPlayingTutorial(int tutorialId)
        {
            return tutorialId > 0 && _playingTutorialId == tutorialId;
        }
    }
}
