// Stand-in for the public ObjectPool script (a global static class with extension methods), written
// for this build. A pool keeps inactive copies of a prefab under a hidden object that outlives
// scene loads: Spawn takes one (or makes a new copy), Recycle puts a spawned copy back, and
// Recycle of an object that no pool spawned destroys it.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    private static readonly Dictionary<GameObject, List<GameObject>> s_pooled =
        new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);
    private static readonly Dictionary<GameObject, GameObject> s_spawned =
        new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);
    private static Transform s_root;

    private static Transform Root
    {
        get
        {
            if (s_root == null)
            {
                // A new holder means the old one and its copies are gone.
                s_pooled.Clear();
                s_spawned.Clear();
                GameObject go = new GameObject("ObjectPool");
                go.hideFlags = HideFlags.HideAndDontSave;
                Object.DontDestroyOnLoad(go);
                s_root = go.transform;
            }
            return s_root;
        }
    }

    /// <summary>Makes the pool with that many inactive copies; a pool that exists is left as it is.</summary>
    public static void CreatePool(this GameObject prefab, int initialPoolSize)
    {
        Transform root = Root;
        if (s_pooled.ContainsKey(prefab))
        {
            return;
        }
        List<GameObject> list = new List<GameObject>();
        s_pooled[prefab] = list;
        for (int i = 0; i < initialPoolSize; ++i)
        {
            GameObject copy = Object.Instantiate(prefab, root);
            copy.SetActive(false);
            list.Add(copy);
        }
    }

    public static int CountPooled(this GameObject prefab)
    {
        Transform root = Root;
        List<GameObject> list;
        return s_pooled.TryGetValue(prefab, out list) ? list.Count : 0;
    }

    public static GameObject Spawn(this GameObject prefab)
    {
        return Spawn(prefab, null);
    }

    /// <summary>A copy under the parent with the prefab's local placement, active; taken from the pool when it has one.</summary>
    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        Transform root = Root;
        List<GameObject> list;
        if (!s_pooled.TryGetValue(prefab, out list))
        {
            return Object.Instantiate(prefab, parent);
        }
        GameObject copy = null;
        while (copy == null && list.Count > 0)
        {
            copy = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        if (copy == null)
        {
            copy = Object.Instantiate(prefab, parent);
        }
        else
        {
            Transform t = copy.transform, p = prefab.transform;
            t.SetParent(parent, false);
            RectTransform rt = t as RectTransform, rp = p as RectTransform;
            if (rt != null && rp != null)
            {
                rt.anchoredPosition3D = rp.anchoredPosition3D;
            }
            else
            {
                t.localPosition = p.localPosition;
            }
            t.localRotation = p.localRotation;
            t.localScale = p.localScale;
            copy.SetActive(true);
        }
        s_spawned[copy] = prefab;
        return copy;
    }

    public static void Recycle(this GameObject obj)
    {
        Transform root = Root;
        GameObject prefab;
        if (!s_spawned.TryGetValue(obj, out prefab))
        {
            Object.Destroy(obj);
            return;
        }
        s_spawned.Remove(obj);
        obj.SetActive(false);
        obj.transform.SetParent(root, false);
        s_pooled[prefab].Add(obj);
    }

    public static void Recycle(this Component obj)
    {
        Recycle(obj.gameObject);
    }
}
