/*
 * Base of every UI panel. UIManager opens a panel by activating its object and closes it through
 * Close, which hides it.
 */
using UnityEngine;

public abstract class AUIBase : MonoBehaviour
{
    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
