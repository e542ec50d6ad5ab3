/*
 * Spawn returns nothing, so the ISpawnHandler passed in receives the entity through OnSpawned; the
 * handler also answers ShouldReset per entity, and Despawn is given the entity.
 */
using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    public interface ISpawnFactory<T> where T : ISpawnable
    {
        void Spawn(Vector3 position, ISpawnHandler<T> handler);
        void Despawn(T entity);
    }

    public interface ISpawnHandler<T> where T : ISpawnable
    {
        void OnSpawned(T entity);
        bool ShouldReset(T entity);
    }
}
