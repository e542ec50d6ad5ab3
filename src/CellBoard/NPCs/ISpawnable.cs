/*
 * Declares a spawned entity with visibility bounds, reset and despawn checks, and separate Despawn
 * and Destroy calls.
 */
using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    public interface ISpawnable
    {
        Bounds VisibilityBounds { get; }

        bool ShouldReset();
        bool CanDespawn();

        void Despawn();
        void Destroy();
    }
}
