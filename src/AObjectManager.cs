/*
 * Pools objects of one kind: Creat hands out a returned object when there is one, else a new one
 * from CreatNew; DestoryObject takes an object back. Subclasses say how objects are made, handed
 * out and put away.
 */
using System.Collections.Generic;

public abstract class AObjectManager<T> : IObjectManager<T>
{
    private Stack<T> pool = new Stack<T>();

    public virtual void Init()
    {
    }

    public T Creat()
    {
        T obj = pool.Count > 0 ? pool.Pop() : CreatNew();
        OnCreatObject(obj);
        return obj;
    }

    public void DestoryObject(T obj)
    {
        OnDestoryObject(obj);
        pool.Push(obj);
    }

    protected abstract T CreatNew();

    protected abstract void OnCreatObject(T obj);

    protected abstract void OnDestoryObject(T obj);
}
