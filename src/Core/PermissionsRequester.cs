using DeviceServices;

namespace Belsavel.Core
{
    /// <summary>
    /// Asks the device for the app's permissions.
    /// </summary>
    public class PermissionsRequester
    {
        private static PermissionsRequester _instance;

        public static PermissionsRequester Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PermissionsRequester();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Shows the device's request for the general permissions; the answer is only logged.
        /// </summary>
        public void AskForGeneralPermissions()
        {
            bool granted = DevicePermissions.RequestGeneralPermissions();
            UnityEngine.Debug.Log("General permissions " + (granted ? "granted" : "not granted"));
        }
    }
}
