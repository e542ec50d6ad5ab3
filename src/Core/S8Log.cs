using Belsavel.JalneLio;
using S8Debug.LoggerNameSpace;

namespace Belsavel.Core
{
    /// <summary>
    /// Short calls for writing messages through S8Logger.
    /// </summary>
    public static class S8Log
    {
        public static void Error(string message)
        {
            S8Logger.Instance.Write(S8LogLevels.Error, message);
        }
    }
}
