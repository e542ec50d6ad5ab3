/*
 * Reports which operating system the process runs on, through one lazily created shared instance
 * whose OSName asks the runtime afresh on each read.
 */
using System.Runtime.InteropServices;

namespace Belsavel.Core
{
    public class DeviceUtils
    {
        private static DeviceUtils _instance;

        public static DeviceUtils Instance
        {
            get
            {
                // Created on the first read of Instance and then reused for the rest of the run.
                if (_instance == null)
                {
                    _instance = new DeviceUtils();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The name of the operating system the game runs on, such as "Linux" or "Windows".
        /// </summary>
        public string OSName
        {
            get
            {
                // The platforms are checked in this order, Windows, OSX, then Linux, and the first
                // match is returned; a process matching none gets "Unknown".
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return "Windows";
                }
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                {
                    return "OSX";
                }
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    return "Linux";
                }
                return "Unknown";
            }
        }
    }
}
