/*
 * Collects the contents of a weapon upgrade dialog through chained setter calls and hands them to
 * UpgradeDialog.Show in a single call. Each Set method stores one value and returns the same
 * builder, so a caller can write new
 * UpgradeDialogBuilder().SetDialogTitle(...).SetWeaponTitle(...).Show(). No setter checks its
 * value, and none is required: an unset string, sprite or callback is passed on as null, and an
 * unset level as 0. Setters must be called before Show, because Show reads the fields at the
 * moment it runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UpgradeDialogBuilder
{
    private string dialogTitle;

	private string weaponTitle;
	private Sprite weaponIcon;
	private float weaponLevel;
	
	private string PowerTitle1;
	private string PowerTitle2;
	private string PowerTitle3;
	
	/// <summary>
	/// Each power row has a level before and after the upgrade as plain numbers, while the matching
	/// delta further down is text that the caller has already formatted.
	/// </summary>
	private float oldPowerLevel1;
	private float newPowerLevel1;
	private float oldPowerLevel2;
	private float newPowerLevel2;
	private float oldPowerLevel3;
	private float newPowerLevel3;

    /// <summary>
    /// The three delta texts default to an empty string rather than null, unlike the other strings,
    /// so an unset delta reaches UpgradeDialog.Show as empty text.
    /// </summary>
    private string deltaPowerLevel1 = string.Empty;
    private string deltaPowerLevel2 = string.Empty;
    private string deltaPowerLevel3 = string.Empty;
    
    /// <summary>
    /// Costs are kept as text, so any number formatting happens before they are set.
    /// </summary>
    private string costInGold;
	private string costInRuby;
    
    private string positiveButtonText;
    /// <summary>
    /// Click callbacks are passed through unchanged, and either one stays null if its setter is
    /// never called.
    /// </summary>
    private UnityAction OnPositiveButtonClick;
    private UnityAction OnNegativeButtonClick;

    public UpgradeDialogBuilder()
    {
    }

    public UpgradeDialogBuilder SetDialogTitle(string title)
    {
        this.dialogTitle = title;
        return this;
    }

    public UpgradeDialogBuilder SetWeaponTitle(string weaponTitle)
    {
		this.weaponTitle = weaponTitle;
        return this;
    }

    public UpgradeDialogBuilder SetWeaponIcon(Sprite weaponIcon)
    {
		this.weaponIcon = weaponIcon;
        return this;
    }

	public UpgradeDialogBuilder SetWeaponLevel(float value)
	{
		this.weaponLevel = value;
		return this;
	}

	public UpgradeDialogBuilder SetPowerTitle1(string value)
	{
		this.PowerTitle1 = value;
		return this;
	}

	public UpgradeDialogBuilder SetPowerTitle2(string value)
	{
		this.PowerTitle2 = value;
		return this;
	}

	public UpgradeDialogBuilder SetPowerTitle3(string value)
	{
		this.PowerTitle3 = value;
		return this;
	}
	
	public UpgradeDialogBuilder SetOldPowerLevel1(float value)
    {
		this.oldPowerLevel1 = value;
        return this;
    }
	
    public UpgradeDialogBuilder SetNewPowerLevel1(float value)
    {
		this.newPowerLevel1 = value;
        return this;
    }
	
    /// <summary>
    /// Takes ready-made text; nothing here computes it from the old and new levels.
    /// </summary>
    public UpgradeDialogBuilder SetDeltaPowerLevel1(string value)
    {
		deltaPowerLevel1 = value;
        return this;
    }

	public UpgradeDialogBuilder SetOldPowerLevel2(float value)
	{
		this.oldPowerLevel2 = value;
		return this;
	}
	
	public UpgradeDialogBuilder SetNewPowerLevel2(float value)
	{
		this.newPowerLevel2 = value;
		return this;
	}
	
	public UpgradeDialogBuilder SetDeltaPowerLevel2(string value)
	{
		this.deltaPowerLevel2 = value;
		return this;
	}

	public UpgradeDialogBuilder SetOldPowerLevel3(float value)
	{
		this.oldPowerLevel3 = value;
		return this;
	}
	
	public UpgradeDialogBuilder SetNewPowerLevel3(float value)
	{
		this.newPowerLevel3 = value;
		return this;
	}
	
	public UpgradeDialogBuilder SetDeltaPowerLevel3(string value)
	{
		this.deltaPowerLevel3 = value;
		return this;
	}

	public UpgradeDialogBuilder SetCostInGold(string value)
	{
		this.costInGold = value;
		return this;
	}
	
	public UpgradeDialogBuilder SetCostInRuby(string value)
	{
		this.costInRuby = value;
		return this;
	}

    public UpgradeDialogBuilder SetPositiveButtonText(string value)
    {
        this.positiveButtonText = value;
        return this;
    }

    public UpgradeDialogBuilder SetOnPositiveButtonClick(UnityAction OnPositiveButtonClick)
    {
        this.OnPositiveButtonClick = OnPositiveButtonClick;
        return this;
    }

    public UpgradeDialogBuilder SetOnNegativeButtonClick(UnityAction OnNegativeButtonClick)
    {
        this.OnNegativeButtonClick = OnNegativeButtonClick;
        return this;
    }
	
	/// <summary>
	/// Read-only access to the six stored levels, so code holding the builder can read back what it
	/// was given.
	/// </summary>
	public float OldPowerLevel1 {
		get { return oldPowerLevel1; }
	}
	
	public float NewPowerLevel1 {
		get { return newPowerLevel1; }
	}

	public float OldPowerLevel2 {
		get { return oldPowerLevel2; }
	}
	
	public float NewPowerLevel2 {
		get { return newPowerLevel2; }
	}
	
	public float OldPowerLevel3 {
		get { return oldPowerLevel3; }
	}
	
	public float NewPowerLevel3 {
		get { return newPowerLevel3; }
	}

    /// <summary>
    /// Passes every stored field, 21 values, positionally to UpgradeDialog.Show, so the argument
    /// order here must match that method's parameter list. The returned
    /// Dialog&lt;UpgradeDialog&gt;.Instance is read only after that call has run.
    /// </summary>
    public UpgradeDialog Show()
    {
		UpgradeDialog.Show(dialogTitle, weaponTitle, weaponIcon, weaponLevel,
                           PowerTitle1, PowerTitle2, PowerTitle3,
		                   oldPowerLevel1, newPowerLevel1, deltaPowerLevel1,
		                   oldPowerLevel2, newPowerLevel2, deltaPowerLevel2,
		                   oldPowerLevel3, newPowerLevel3, deltaPowerLevel3,
		                   costInGold, costInRuby, positiveButtonText,
		                   OnPositiveButtonClick, OnNegativeButtonClick);
		return Dialog<UpgradeDialog>.Instance;
    }
}
