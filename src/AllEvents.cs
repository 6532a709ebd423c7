/// <summary>
/// Payload classes for the event system, each an IEventParameterBase carrying the fields for one
/// change: combo count, gold or ruby amounts with totals, a recharged grenade slot, a volume, or an
/// attacking weapon.
/// </summary>
public class OnComboChange : IEventParameterBase
{
    public int currentCombo;
}

public class OnGoldChange : IEventParameterBase
{
    public int amounts;
    public int currentTotalGolds;
}

public class OnGrenadeFullCharged : IEventParameterBase
{
    public InGameItemSlot itemSlot;
}

public class OnMusicVolumeChange : IEventParameterBase
{
    public float currentVolume;
}

public class OnRubyChange : IEventParameterBase
{
    public int amounts;
    public int currentTotalRubys;
}

public class OnSoundVolumeChange : IEventParameterBase
{
    public float currentVolume;
}

public class OnWeaponAttack : IEventParameterBase
{
    public BaseWeapon weapon;
}
