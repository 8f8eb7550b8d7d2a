/*
 * Keeps one instance of each UI panel keyed by name. It takes an existing child of this object, or
 * else instantiates under it the prefab at Resources path "UI/" plus the name. Awake registers the
 * first instance as the shared one, then loads and closes every child already in the scene, so all
 * panels start registered and closed. Callers open panels with GetUI, check them with IsOpened and
 * close them with CloseUI.
 */
using System.Collections.Generic;

using UnityEngine;

public class UIManager : MonoBehaviour
{
    private static UIManager instance;
    public static UIManager Instance
    {
        get
        {
            return instance;
        }
    }

    private Dictionary<string, GameObject> loadedUI = new Dictionary<string, GameObject>();

    internal Canvas Canvas
    {
        get
        {
            return GetComponent<Canvas>();
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        for (int index = 0; index < transform.childCount; index++)
        {
            string key = transform.GetChild(index).gameObject.name;

            if (!loadedUI.ContainsKey(key))
            {
                LoadUI(key);

                CloseUI(key);
            }
        }
    }

    private AUIBase LoadUI(string name)
    {
        if (!loadedUI.ContainsKey(name))
        {
            GameObject ui = null;

            if (transform.Find(name) == null)
            {
                ui = Resources.Load<GameObject>("UI/" + name);

                if (ui != null)
                {
                    ui = Instantiate(ui, transform);
                    // Renaming drops the clone suffix, so later lookups by name with
                    // transform.Find match.
                    ui.name = name;
                }
            }
            else
            {
                ui = transform.Find(name).gameObject;
            }

            if (ui != null)
            {
                loadedUI.Add(name, ui);
            }
            else
            {
                // A name with neither a child nor a prefab is not registered and yields null.
                return null;
            }
        }
        return loadedUI[name].GetComponent<AUIBase>();
    }

    internal AUIBase GetUI(string name)
    {
        // The name must resolve to a panel; otherwise the dictionary lookup below throws.
        AUIBase ui = LoadUI(name);

        if (!loadedUI[name].activeInHierarchy)
        {
            loadedUI[name].SetActive(true);
        }

        // Moving to first sibling draws the panel beneath its siblings; the onTop overload then
        // moves it last so it draws above them.
        loadedUI[name].transform.SetAsFirstSibling();

        return ui;
    }

    internal bool IsOpened(string name)
    {
        try
        {
            return loadedUI[name].activeInHierarchy;
        }
        catch
        {
            // Names that were never loaded count as closed.
            return false;
        }
    }

    internal AUIBase GetUI(string name, bool onTop)
    {
        AUIBase ui = GetUI(name);

        if (onTop)
        {
            loadedUI[name].transform.SetAsLastSibling();
        }

        return ui;
    }

    internal void CloseUI(string name)
    {
        if (loadedUI.ContainsKey(name))
        {
            loadedUI[name].GetComponent<AUIBase>().Close();
        }
    }
}
