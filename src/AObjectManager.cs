/*
 * Pools objects of one kind: Create hands out a returned object when there is one, else a new one
 * from CreateNew; DestroyObject takes an object back. Subclasses say how objects are made, handed
 * out and put away.
 */
using System.Collections.Generic;

public abstract class AObjectManager<T> : IObjectManager<T>
{
    private Stack<T> pool = new Stack<T>();

    public virtual void Init()
    {
    }

    public T Create()
    {
        T obj = pool.Count > 0 ? pool.Pop() : CreateNew();
        OnCreateObject(obj);
        return obj;
    }

    public void DestroyObject(T obj)
    {
        OnDestroyObject(obj);
        pool.Push(obj);
    }

    protected abstract T CreateNew();

    protected abstract void OnCreateObject(T obj);

    protected abstract void OnDestroyObject(T obj);
}
