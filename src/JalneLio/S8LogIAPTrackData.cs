using System.Collections.Generic;

namespace Belsavel.JalneLio
{
    /// <summary>
    /// A record of the in-app purchase funnel ("iapv2" category): what was shown, clicked or
    /// bought, from which view. Unset strings are logged empty and unset ints as 0.
    /// </summary>
    public class S8LogIAPTrackData : S8LogTrackData
    {
        public string Channel { get; set; }
        public string ViewName { get; set; }
        public string ViewDetail { get; set; }
        public string Action { get; set; }
        public string PackageName { get; set; }
        public List<string> PackagesSurfaced { get; set; }
        public int CurrencyCost { get; set; }
        public int TargetItemId { get; set; }
        public string Status { get; set; }
        public string ErrorInfo { get; set; }
        public string Revenue { get; set; }
        public bool IsFunnelStart { get; set; }
    }
}
