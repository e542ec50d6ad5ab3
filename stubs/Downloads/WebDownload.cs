// Stand-in for the device's network download of a file by URL (what UnityWebRequest does on a
// device). This machine has no network, so every download fails at once, as on an offline device.
namespace Downloads
{
    public class WebDownload
    {
        public WebDownload(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }

        public bool IsDone { get { return true; } }

        public float Progress { get { return 1f; } }

        /// <summary>Null after a successful download.</summary>
        public string Error { get { return "Cannot resolve destination host: the device is offline"; } }

        /// <summary>The downloaded file; null after a failed download.</summary>
        public byte[] Bytes { get { return null; } }
    }
}
