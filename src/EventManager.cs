using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each class is the payload for one EventManager event, which listeners subscribe to by type.
/// </summary>
public class EnemySpawn : IEventParameterBase {
    public BaseEnemy enemy;
}

public class Event_DialogOpened : IEventParameterBase
{
	public Dialog dialog;
	
}

public class Event_EnemyDead : IEventParameterBase
{
    public BaseEnemy deadEnemy;

}

public class Event_MenuOpened : IEventParameterBase
{
	public Menu menu;

}

public class Event_WeaponReloaded : IEventParameterBase
{
    public BaseWeapon weapon;

}

public class Event_WeaponSwitching : IEventParameterBase
{
   public BaseWeapon weapon;

}

public class EventDailyBonusDone : IEventParameterBase
{
    public EventDailyBonusDone()
    {

    }
}

public class OnBossHealthChange : IEventParameterBase
{
    public float maxHealth;
    /// <summary>
    /// Spelled currentHeath; UIBossHealthBar reads this field by that name.
    /// </summary>
    public float currentHeath;

    public OnBossHealthChange()
    {

    }
}

/// <summary>
/// Synchronous event bus: listeners subscribe by payload type, and TriggerEvent calls the
/// listeners of the payload's runtime type at once. A handler is registered at most once.
/// </summary>
public class EventManager
{
    private static EventManager instance;

    public static EventManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EventManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// A registered handler: the delegate as given (compared on remove) and a typed call of it.
    /// </summary>
    private class Listener
    {
        public Delegate handler;
        public Action<IEventParameterBase> invoke;
    }

    private readonly Dictionary<Type, List<Listener>> listeners =
        new Dictionary<Type, List<Listener>>();

    public void AddListener<T>(Action<T> listener) where T : IEventParameterBase
    {
        if (listener == null)
            return;

        List<Listener> list;
        if (!listeners.TryGetValue(typeof(T), out list))
        {
            list = new List<Listener>();
            listeners.Add(typeof(T), list);
        }

        // Delegates of the same method on the same target are equal, so a second add is ignored.
        if (list.Exists(l => l.handler.Equals(listener)))
            return;

        list.Add(new Listener { handler = listener, invoke = e => listener((T)e) });
    }

    public void RemoveListener<T>(Action<T> listener) where T : IEventParameterBase
    {
        List<Listener> list;
        if (listener != null && listeners.TryGetValue(typeof(T), out list))
        {
            list.RemoveAll(l => l.handler.Equals(listener));
        }
    }

    public void TriggerEvent(IEventParameterBase e)
    {
        if (e == null)
            return;

        List<Listener> list;
        if (!listeners.TryGetValue(e.GetType(), out list) || list.Count == 0)
            return;

        // Handlers may add or remove listeners while this runs: walk a copy, and skip a handler
        // that an earlier one removed.
        Listener[] snapshot = list.ToArray();
        for (int i = 0; i < snapshot.Length; i++)
        {
            if (list.Contains(snapshot[i]))
            {
                snapshot[i].invoke(e);
            }
        }
    }

    public void RemoveAll()
    {
        // Emptying each list also stops a dispatch that is running now.
        foreach (var list in listeners.Values)
        {
            list.Clear();
        }
        listeners.Clear();
    }
}
