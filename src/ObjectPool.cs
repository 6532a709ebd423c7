using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component on the pool prefab that SpawnerManager instantiates. Spawn returns an active
/// instance of a prefab, reusing one that was recycled; Recycle deactivates an instance and keeps
/// it under the pool for the next Spawn of the same prefab.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    // Every instance this pool made, with the prefab it was made from.
    private Dictionary<GameObject, GameObject> prefabOfInstance = new Dictionary<GameObject, GameObject>();

    // Recycled instances waiting to be reused, by prefab.
    private Dictionary<GameObject, List<GameObject>> recycled = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>
    /// Like Instantiate(prefab, poolTransform): the instance takes the prefab's local position,
    /// rotation and scale under the pool.
    /// </summary>
    public GameObject Spawn(GameObject prefab)
    {
        GameObject obj = TakeRecycled(prefab);
        if (obj == null)
        {
            obj = Instantiate(prefab, transform);
            prefabOfInstance[obj] = prefab;
        }
        else
        {
            obj.transform.SetParent(transform, false);
            obj.transform.localPosition = prefab.transform.localPosition;
            obj.transform.localRotation = prefab.transform.localRotation;
            obj.transform.localScale = prefab.transform.localScale;
        }

        return Activate(obj);
    }

    /// <summary>
    /// Like Instantiate(prefab, position, prefab rotation, parent): position is in world space.
    /// </summary>
    public GameObject Spawn(GameObject prefab, Transform parent, Vector3 position)
    {
        GameObject obj = TakeRecycled(prefab);
        if (obj == null)
        {
            obj = Instantiate(prefab, position, prefab.transform.rotation, parent);
            prefabOfInstance[obj] = prefab;
        }
        else
        {
            obj.transform.SetParent(parent, false);
            obj.transform.localScale = prefab.transform.localScale;
            obj.transform.position = position;
            obj.transform.rotation = prefab.transform.rotation;
        }

        return Activate(obj);
    }

    /// <summary>
    /// Like Instantiate(prefab, position, rotation, poolTransform).
    /// </summary>
    public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject obj = TakeRecycled(prefab);
        if (obj == null)
        {
            obj = Instantiate(prefab, position, rotation, transform);
            prefabOfInstance[obj] = prefab;
        }
        else
        {
            obj.transform.SetParent(transform, false);
            obj.transform.localScale = prefab.transform.localScale;
            obj.transform.position = position;
            obj.transform.rotation = rotation;
        }

        return Activate(obj);
    }

    /// <summary>
    /// Deactivates the object. One this pool made goes back under the pool for reuse; any other
    /// object is only deactivated. Recycling twice is harmless.
    /// </summary>
    public void Recycle(GameObject obj)
    {
        if (obj == null)
            return;

        obj.SetActive(false);

        GameObject prefab;
        if (!prefabOfInstance.TryGetValue(obj, out prefab))
            return;

        obj.transform.SetParent(transform, false);

        List<GameObject> list;
        if (!recycled.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            recycled.Add(prefab, list);
        }
        if (!list.Contains(obj))
        {
            list.Add(obj);
        }
    }

    /// <summary>
    /// Recycles every active instance still under the pool. Instances a caller moved elsewhere
    /// (e.g. guns put in the equipment container) are left alone.
    /// </summary>
    public void RecycleAll()
    {
        List<GameObject> instances = new List<GameObject>(prefabOfInstance.Keys);
        foreach (GameObject obj in instances)
        {
            if (obj == null)
            {
                // Destroyed with its parent or by a scene load.
                prefabOfInstance.Remove(obj);
                continue;
            }
            if (obj.activeSelf && obj.transform.parent == transform)
            {
                Recycle(obj);
            }
        }
    }

    private GameObject TakeRecycled(GameObject prefab)
    {
        List<GameObject> list;
        if (!recycled.TryGetValue(prefab, out list))
            return null;

        while (list.Count > 0)
        {
            GameObject obj = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            // Skips instances destroyed meanwhile and ones a caller reactivated itself.
            if (obj != null && !obj.activeSelf)
            {
                return obj;
            }
        }
        return null;
    }

    private GameObject Activate(GameObject obj)
    {
        if (!obj.activeSelf)
        {
            obj.SetActive(true);
        }
        return obj;
    }
}
