/*
 * Road section whose only behaviour is showing or hiding its end marker object.
 */
using UnityEngine;

internal class Ground : AEntity
{
    public GameObject end;

    public override void Init()
    {
    }

    public override void OnDestroyed()
    {
    }

    public void ShowEnd(bool flag)
    {
        end.SetActive(flag);
    }
}
