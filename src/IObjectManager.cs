using UnityEngine;

public interface IObjectManager<T>
{
    void Init();
    T Creat();
    void DestoryObject(T obj);

}
