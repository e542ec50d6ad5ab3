/*
 * Exposes the current state as a System.Type and registers or clears callbacks that receive that
 * Type.
 */
using System;

namespace Belsavel.Game
{
    public interface IVisualStateSwitcherDelegate
    {
        Type CurrentState { get; }

        void SetStateChangeEvent(Action<Type> callback);
        void ClearStateChangeEvent(Action<Type> callback);
    }
}
