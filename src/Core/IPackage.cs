using System.Collections.Generic;

namespace Belsavel.Core
{
    /// <summary>
    /// This describes one package "bundle" of assets to download.
    /// Packages with lower priority as an integer value defined by
    /// priority will download first. A package can only download when
    /// the player reaches at least the minimum level defined by the min level
    /// </summary>
    public interface IPackage
    {
        IList<string> Bundles { get; }
        string Name { get; }
        /// <summary>
        /// A lower Priority downloads first: a package at 1 goes before one at 5.
        /// </summary>
        int Priority { get; }
        int MinLevel { get; }
    }
}
