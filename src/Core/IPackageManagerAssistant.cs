using System.Collections.Generic;

namespace Belsavel.Core
{
    /// <summary>
    /// This interface is for objects pertinent to the package loading process.
    /// When a download needs to be proceed, we need to make sure that no ordering
    /// was forgotten. For instance, IPackage will return a priority field to
    /// help order which package is going to be downloaded first between 2 packages
    /// but sometimes, we'd want to might want to do extra ordering at runtime based
    /// on different local conditions. The IPackageManagerAssistant should be able
    /// to house resources pertinent for said ordering.
    /// </summary>
    public interface IPackageManagerAssistant
    {
        /// <summary>
        /// Returns the packages in download order. It may reorder beyond Priority based on local
        /// conditions, so callers should keep the order it returns.
        /// </summary>
        IList<IPackage> PrioritizePackages(ICollection<IPackage> packages);
    }
}
