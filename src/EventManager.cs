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
