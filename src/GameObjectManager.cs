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

    internal GameObject Creat(Transform parent)
    {
        GameObject obj = Creat();
        obj.transform.parent = parent;
        return obj;
    }

    /// <summary>
    /// The parent is set first and the position second; the position is in world space, so the
    /// result does not depend on the parent's transform.
    /// </summary>
    internal GameObject Creat(Transform parent, Vector3 position)
    {
        GameObject obj = Creat(parent);
        obj.transform.position = position;
        return obj;
    }

    protected override GameObject CreatNew()
    {
        return GameObject.Instantiate(template);
    }

    protected override void OnCreatObject(GameObject obj)
    {
        obj.SetActive(true);
    }

    protected override void OnDestoryObject(GameObject obj)
    {
        obj.SetActive(false);
    }
}
