/*
 * Contract for creating entities, optionally parented and placed, and destroying them.
 */
using UnityEngine;

public interface IEntityManager<T>
{
    T Create();
    T Create(Transform parent);
    T Create(Transform parent,Vector3 position, Vector3 angles);
    void Destroy(T entity);
}
