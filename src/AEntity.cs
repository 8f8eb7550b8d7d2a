/*
 * Base for entities that know their EntityManager. SetManager must be called before DestroyEntity,
 * which detaches the object from its parent and passes it to that manager.
 */
using UnityEngine;

public abstract class AEntity : MonoBehaviour
{
    private EntityManager entityManager;

    /// 设置管理者
    public void SetManager(EntityManager manager)
    {
        entityManager = manager;
    }

    /// 获取管理者
    public EntityManager GetManager()
    {
        return entityManager;
    }

    public void DestroyEntity()
    {
        transform.parent = null;
        entityManager.Destroy(this);
    }

    /// 初始化
    public abstract void Init();


    /// 销毁时
    public abstract void OnDestroyed();
}
