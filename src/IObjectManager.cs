/*
 * Contract for initializing a manager, then creating and destroying its objects.
 */
using UnityEngine;

public interface IObjectManager<T>
{
    void Init();
    T Create();
    void DestroyObject(T obj);

}
