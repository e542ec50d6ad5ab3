using System.Collections.Generic;

namespace Belsavel.Core
{
    /// <summary>
    /// This interface is here to bypass the restriction that unity object cannot
    /// use internal dictionary with 2 parameters as [SerializeField] properties.
    /// Unity will refuse serialize any Type with more than 1 generic parameters.
    /// So in order to bypass this, a wrapper interface to return internal dictionary
    /// allows package manager to bind internal dictionary into the serializable
    /// editor. The PackageReporter is still the proper object that should be
    /// used to fetch additional information about packages, but the package manager should
    /// defer to this reporter as the internal dictionary source
    /// </summary>
    public interface IPackageReporter
    {
        IDictionary<string, IPackage> Packages { get;}
        IDictionary<string, IPackage> PackagesEligibleForDownload { get; }

        /// <summary>
        /// Identifies the package by name, the same string key type that both dictionaries use.
        /// </summary>
        void AddPackageToEligibleDownloads( string packageName );
    }
}
