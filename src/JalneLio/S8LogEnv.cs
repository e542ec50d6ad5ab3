namespace Belsavel.JalneLio
{
    /// <summary>
    /// The tracking environment that S8Logger writes rows for.
    /// </summary>
    public enum S8LogEnv
    {
        S8LogEnvProd,
        S8LogEnvQA
    }
}
