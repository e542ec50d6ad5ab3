// Stand-in for the phone's permission service (the system dialog that asks the player for the
// app's general permissions). No dialog is shown: the answer is "not granted" unless a test sets
// GrantsGeneralPermissions.
namespace DeviceServices
{
    public static class DevicePermissions
    {
        public static bool GrantsGeneralPermissions { get; set; }

        // Asks for the permissions and returns the player's answer.
        public static bool RequestGeneralPermissions() { return GrantsGeneralPermissions; }
    }
}
