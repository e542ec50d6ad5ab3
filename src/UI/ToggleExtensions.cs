using UnityEngine.UI;

namespace Belsavel.UI
{
    /// <summary>
    /// Tells a player's change of a toggle from one made by code. While SetIsOn runs, the handlers
    /// it sets off (of this toggle or of others in its group) see WasTouched false; a handler run
    /// in any other way, by a touch on the toggle, is a touch.
    /// </summary>
    public static class ToggleExtensions
    {
        private static int _changesByCode;

        public static void SetIsOn(this Toggle toggle, bool isOn)
        {
            _changesByCode++;
            try
            {
                toggle.isOn = isOn;
            }
            finally
            {
                _changesByCode--;
            }
        }

        public static bool WasTouched(this Toggle toggle)
        {
            return _changesByCode == 0;
        }
    }
}
