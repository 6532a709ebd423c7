/*
 * Gives each MonoBehaviour subclass T one static Instance slot, filled in Awake. Because the
 * static field is separate per closed generic type, HUDManager, MissionManager and others each get
 * their own slot, and the most recent Awake wins.
 */
using UnityEngine;

public class InstanceManager<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public bool useCommonSettings = true;

    public static T Instance
    {
        get { return InstanceManager<T>._instance; }
        set { InstanceManager<T>._instance = value; }
    }

    protected virtual void Awake()
    {
        // `as T` gives null if this object is not a T. Subclasses that override Awake must call
        // this base version or the slot stays empty.
        InstanceManager<T>.Instance = this as T;
    }
}
