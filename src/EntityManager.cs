/*
 * Hands out entities cloned from one template through a pooling GameObjectManager. Each entity
 * handed out is recorded in GameObjectManagers.inUse, gets this manager and is initialised; each
 * one given back is told so, dropped from inUse and returned to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityManager : IEntityManager<AEntity>
{
    private GameObjectManager objectManager;

    public EntityManager(AEntity template)
    {
        objectManager = new GameObjectManager(template.gameObject);
    }

    public AEntity Create()
    {
        return Create(null);
    }

    public AEntity Create(Transform parent)
    {
        return HandOut(objectManager.Create(parent));
    }

    public AEntity Create(Transform parent, Vector3 position, Vector3 angles)
    {
        GameObject obj = objectManager.Create(parent, position);
        obj.transform.eulerAngles = angles;
        return HandOut(obj);
    }

    private AEntity HandOut(GameObject obj)
    {
        GameObjectManagers.Instance.inUse[obj] = objectManager;
        AEntity entity = obj.GetComponent<AEntity>();
        entity.SetManager(this);
        entity.Init();
        return entity;
    }

    public void Destroy(AEntity entity)
    {
        if (GameObjectManagers.Instance.inUse.Remove(entity.gameObject))
        {
            entity.OnDestroyed();
            objectManager.DestroyObject(entity.gameObject);
        }
    }

    public void DestroyAll()
    {
        foreach (var pair in new List<KeyValuePair<GameObject, GameObjectManager>>(GameObjectManagers.Instance.inUse))
        {
            if (pair.Value == objectManager)
            {
                Destroy(pair.Key.GetComponent<AEntity>());
            }
        }
    }
}
