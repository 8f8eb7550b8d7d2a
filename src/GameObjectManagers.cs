/*
 * Lazily creates a single instance holding a public map from each GameObject to a
 * GameObjectManager, keyed by object reference; the private constructor forces access through
 * Instance.
 */
using System.Collections.Generic;

using UnityEngine;

class GameObjectManagers
{
    private static GameObjectManagers instance;

    public static GameObjectManagers Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObjectManagers();
            }
            return instance;
        }
    }

    public Dictionary<GameObject, GameObjectManager> inUse = new Dictionary<GameObject, GameObjectManager>();

    private GameObjectManagers()
    {
    }
}
