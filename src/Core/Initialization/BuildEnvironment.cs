namespace Belsavel.Core.Initialization
{
    /// <summary>
    /// The build's server environment. BuildEnvironmentProd is another name of kProduction.
    /// </summary>
    public enum BuildEnvironment
    {
        kProduction,
        BuildEnvironmentProd = kProduction,
    }
}
