/*
 * A serializable enum of four cache data categories, ending with None.
 */
using System;

namespace Belsavel.Core.GameContext
{
    [Serializable]
    public enum CacheDataType
    {
        SDV,
        System,
        User,
        None
    }
}
