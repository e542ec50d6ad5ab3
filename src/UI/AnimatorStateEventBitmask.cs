using System;

namespace Belsavel.UI
{
    /// <summary>
    /// The animator state events a callback is registered for.
    /// </summary>
    [Flags]
    public enum AnimatorStateEventBitmask
    {
        StateEnter = 1,
        StateExit = 2
    }
}
