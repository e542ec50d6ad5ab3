using UnityEngine;
using Belsavel.CameraTools;
using Belsavel.GameModes;

namespace Belsavel.InputHandling
{
    /// <summary>
    /// Makes a board object tappable. A tap that reaches it (its layer is in the camera's layer
    /// mask) sends the tap messages to the object's components, each with this component as the
    /// argument: on the board in play (or with no mode) the tap selects the object and sends
    /// OnObjectTapEnded; then the running mode's own "(mode name)OnObjectTapEnded" (e.g.
    /// BoardDesignModeOnObjectTapEnded). A hold sends OnObjectTapHoldStarted and the mode's own
    /// form; the tap that ends the hold is a Tap.
    /// </summary>
    public class TappableObject : MonoBehaviour
    {
        private const string kTapEnded = "OnObjectTapEnded";
        private const string kTapHoldStarted = "OnObjectTapHoldStarted";

        /// <summary>A tap on this object ends. False when the tap does not reach it.</summary>
        public bool Tap()
        {
            if (!IsReachable)
            {
                return false;
            }

            GameMode mode = Singleton<GameModeManager>.Instance.CurrentGameMode;
            bool selects = mode == null || mode is LocalBoardMode;
            if (selects)
            {
                Singleton<SelectionManager>.Instance.SelectObject(gameObject);
            }
            Send(kTapEnded, mode, selects);
            return true;
        }

        /// <summary>A finger comes down on this object and stays. False when it does not reach it.</summary>
        public bool TapAndHold()
        {
            if (!IsReachable)
            {
                return false;
            }

            Send(kTapHoldStarted, Singleton<GameModeManager>.Instance.CurrentGameMode, true);
            return true;
        }

        private bool IsReachable
        {
            get { return gameObject.activeInHierarchy && CameraController.ReachesLayer(gameObject.layer); }
        }

        /// <summary>The mode is the one running when the tap came, even if a receiver changes it.</summary>
        private void Send(string message, GameMode mode, bool plain)
        {
            if (plain)
            {
                gameObject.SendMessage(message, this, SendMessageOptions.DontRequireReceiver);
            }
            if (mode != null)
            {
                gameObject.SendMessage(mode.GetType().Name + message, this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
