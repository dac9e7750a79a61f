// Part of the stand-in for NGUI: NGUITools, helpers for children, sprites, activation, lookup and sound volume.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Sound volume, 0 to 1, kept in PlayerPrefs "Sound" (1 when never set).</summary>
    public static float soundVolume
    {
        get { return PlayerPrefs.GetFloat("Sound", 1f); }
        set { PlayerPrefs.SetFloat("Sound", value); }
    }

    /// <summary>A new empty object under parent, on parent's layer, with its local transform reset.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    /// <summary>A copy of prefab under parent, on parent's layer, with its local transform reset.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (go == null || parent == null)
        {
            return;
        }
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    /// <summary>A new child of go with a UISprite of that atlas and sprite, drawn above go's other widgets.</summary>
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        int depth = 0;
        if (go != null)
        {
            foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
            {
                depth = Mathf.Max(depth, w.depth + 1);
            }
        }
        GameObject child = AddChild(go);
        child.name = "Sprite";
        UISprite sprite = child.AddComponent<UISprite>();
        sprite.depth = depth;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>
    /// Activating turns on go and every object below it; deactivating turns off go alone (the
    /// objects below keep their own state and are hidden with it).
    /// </summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null)
        {
            return;
        }
        if (state)
        {
            Activate(go.transform);
        }
        else
        {
            go.SetActive(false);
        }
    }

    /// <summary>Children first, so the whole tree wakes up together when t itself turns on.</summary>
    static void Activate(Transform t)
    {
        for (int i = 0; i < t.childCount; ++i)
        {
            Activate(t.GetChild(i));
        }
        t.gameObject.SetActive(true);
    }

    /// <summary>The component of type T on go or on the nearest object above it; null if none.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.gameObject.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    /// <summary>Destroys obj; an object is first taken from its parent, so it is gone from the tree at once.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
        }
        Object.Destroy(obj);
    }
}
