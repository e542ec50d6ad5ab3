/*
 * Declares a service that exposes initialization status and error text through Initialize and
 * InitializeBeforeLogin, and a progress notifier whose events pass the notifier itself, so one
 * handler can serve several notifiers.
 */
using System;

namespace Belsavel.Core.Initialization
{
    public interface IInitializable
    {
        string InitializeErrorMessage { get; }
        bool InitializedFailed { get; }
        bool IsInitialized { get; }

        void Initialize();
        void InitializeBeforeLogin();
    }

    public interface IProgressNotifier
    {
        event Action<IProgressNotifier, float> ProgressUpdatedEvent;
        event Action<IProgressNotifier> ProgressCompleteEvent;
    }
}
