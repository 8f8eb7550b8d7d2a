/*
 * Builds GameObjects from one template through AObjectManager: new ones are cloned from the
 * template, handed-out objects are activated and returned ones deactivated.
 */
using UnityEngine;

class GameObjectManager : AObjectManager<GameObject>
{
    public static int indexManager = 0;
    protected GameObject template;

    public GameObjectManager(GameObject template)
    {
        this.template = template;
    }

    internal GameObject Create(Transform parent)
    {
        GameObject obj = Create();
        obj.transform.parent = parent;
        return obj;
    }

    /// <summary>
    /// The parent is set first and the position second; the position is in world space, so the
    /// result does not depend on the parent's transform.
    /// </summary>
    internal GameObject Create(Transform parent, Vector3 position)
    {
        GameObject obj = Create(parent);
        obj.transform.position = position;
        return obj;
    }

    protected override GameObject CreateNew()
    {
        return GameObject.Instantiate(template);
    }

    protected override void OnCreateObject(GameObject obj)
    {
        obj.SetActive(true);
    }

    protected override void OnDestroyObject(GameObject obj)
    {
        obj.SetActive(false);
    }
}
