/*
 * A command whose Process takes an Action callback instead of returning a result.
 */
using System;

namespace Belsavel.Core
{
    public interface IQueueableCommand
    {
        void Process( Action doNextProcessCallback );
    }
}
