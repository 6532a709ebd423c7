/*
 * Wraps Unity PlayerPrefs in typed static getters and setters for settings, level progress,
 * currencies, tutorial and intro flags, timers and the equipped weapon list. Every value lives
 * under one of the string keys declared below. Booleans are stored as the ints 1 or 0, and most
 * getters fall back to zero or false when a key is absent. Star, gold and ruby changes read the
 * current total, adjust it, write it back and then notify listeners: stars through a static
 * delegate, gold and rubies through EventManager events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GlobalDefine;

public class PlayerPrefsManager  {
	
	/// <summary>
	/// These strings are the PlayerPrefs key names that saved data is stored under, so changing a
	/// value means data saved under the old name is no longer read.
	/// </summary>
	public const string MUSIC_VOLUME_KEY	    = "music_volume";
	public const string SOUND_VOLUME_KEY 	    = "sound_volume";
	public const string QUALITY_KEY 		    = "quality";
	public const string SELECTED_STAGE_KEY      = "selected_stage";
	public const string SELECTED_LEVEL_KEY 	    = "selected_level";
	public const string COMPLETED_LEVEL_KEY	    = "completed_level";
	public const string COMPLETED_STAGE_KEY	    = "completed_stage";
	public const string STARS_KEY 		 	    = "STARS_KEY";
	public const string STICK_CONTROL_KEY    	= "stick_control";
	/// <summary>
	/// Used as a prefix with the level number appended, so level 3 reads and writes the key
	/// BestScore_LV3.
	/// </summary>
	public const string BEST_SCORE   		    = "BestScore_LV";
	public const string IS_SKIP_TUTORIAL  	    = "IS_SKIP_TUTORIAL";
	public const string MISSION_COMPLETE_STATUS = "MISSION_COMPLETE_STATUS";
	public const string EQUIPED_WEAPON 		    = "EQUIPED_WEAPON";
	public const string HEALTH_INDEX			= "health_index";
	public const string MISSILE_INDEX 		    = "missle_index";
	public const string MAIN_CANNON_INDEX	    = "cannon_index";
	public const string WINGS_CANNON_INDEX		= "wings_cannon_index";
	public const string MAGNET_INDEX 		    = "magnet_index";
	public const string LIFE_FINISH_TIMES 	    = "GROUP_LIFE_FINISH_TIME";
	public const string GOLD_KEY		        = "GOLD_KEY";
	public const string RUBY_KEY		        = "RUBY_KEY";
	public const string IS_FIRST_TIME_USE_MISSILE_SUPPORT   = "IS_FIRST_TIME_USE_MISSILE_SUPPORT";
	public const string IS_CAN_USE_MISSILE_SUPPORT   = "IS_CAN_USE_MISSILE_SUPPORT";
	public const string LAST_X2_TIME	= "last_x2_time";
	public const string LAST_HALLOWEEN_TIME	= "last_halloween_time";
	public const string BONUS_COINS	        = "bonus_coins";
	public const string TUT_KEY	            = "TUT_COUNT";
	public const string TUT_CHAIN_INDEX     = "TUT_CHAIN_INDEX";
    public const string IS_PASS_INTRO = "IS_PASS_INTRO";

    /// <summary>
    /// Raised by AddStars with the new total after it has been saved; it is null when nothing has
    /// subscribed.
    /// </summary>
    public static Action<int> On_StarsChange;

    #region AUDIO
    /// <summary>
    /// Values outside 0 to 1 are rejected with an error log and leave the stored volume unchanged.
    /// </summary>
    public static void SetMusicVolume(float volume) {
		if (volume >= 0f && volume <= 1f) {
			PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY,volume);
		}
		else {
			Debug.LogError("Music Volume out of range");
		}
	}
	
	public static float GetMusicVolume(){
		// Defaults to full volume, 1.0, when nothing has been saved yet.
		return PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, 1.0f);
	}
	
	public static void SetSoundVolume(float volume) {
		if (volume >= 0f && volume <= 1f) {
			PlayerPrefs.SetFloat(SOUND_VOLUME_KEY,volume);
		}
		else {
			Debug.LogError("Sound Volume out of range");
		}
	}
	
	public static float GetSoundVolume(){
		return PlayerPrefs.GetFloat(SOUND_VOLUME_KEY, 1.0f);
	}
    #endregion

    #region LEVEL
    public static void SetBestScore(int level, int score) {
		PlayerPrefs.SetInt(BEST_SCORE + level, score);
	}
	
	public static int GetBestScore(int level) {
		return PlayerPrefs.GetInt(BEST_SCORE + level , 0);
	}
	
	public static void SetSelectedLevel(int value) {
		PlayerPrefs.SetInt(SELECTED_LEVEL_KEY, value);
	}
	
	public static int GetSelectedLevel() {
		return PlayerPrefs.GetInt(SELECTED_LEVEL_KEY, 0);
	}
	
	public static void SetSelectedStage(int value) {
		PlayerPrefs.SetInt(SELECTED_STAGE_KEY, value);
	}
	
	public static int GetSelectedStage() {
        return PlayerPrefs.GetInt(SELECTED_STAGE_KEY, 0);
	}
	
	public static void SetCompletedLevel(int value)
	{
		PlayerPrefs.SetInt(COMPLETED_LEVEL_KEY, value);
	}
	
	public static void SetCompletedStage(int value)
	{
		PlayerPrefs.SetInt(COMPLETED_STAGE_KEY, value);
	}
	
	public static int GetCompletedLevel()
	{
		return PlayerPrefs.GetInt(COMPLETED_LEVEL_KEY, 0);
	}
	
	public static int GetCompletedStage()
	{
		return PlayerPrefs.GetInt(COMPLETED_STAGE_KEY, 0);
	}
    #endregion

    #region STARS
    /// <summary>
    /// Unlike gold and rubies, the total has no lower bound, so 4 stars plus -6 stores -2.
    /// </summary>
    public static void AddStars(int amount)
    {
        var stars = GetStars();
        stars += amount;
        PlayerPrefs.SetInt(STARS_KEY, stars);
        // Listeners are called only after the write, so calling GetStars inside a handler already
        // sees the new value.
        if (On_StarsChange != null)
        {
            On_StarsChange(stars);
        }
    }
    public static int GetStars()
    {
        return PlayerPrefs.GetInt(STARS_KEY, 0);
    }
    #endregion

    /// <summary>
    /// defValue is returned only when no quality has been saved.
    /// </summary>
    public static int GetQuality(int defValue)
	{
		return PlayerPrefs.GetInt(QUALITY_KEY, defValue);
	}
	
	public static void SetQuality(int defValue)
	{
		PlayerPrefs.SetInt(QUALITY_KEY, defValue);
	}
	
	/// <summary>
	/// Stored as 1 or 0, and any other stored integer reads back as false.
	/// </summary>
	public static bool GetStickControl(bool defValue)
	{
		return PlayerPrefs.GetInt(STICK_CONTROL_KEY, defValue ? 1 : 0) == 1;
	}
	
	public static void SetStickControl(bool value)
	{
		PlayerPrefs.SetInt(STICK_CONTROL_KEY, value ? 1 : 0);
	}

    public static void SetSkipTutorial(bool value)
    {
        PlayerPrefs.SetInt(IS_SKIP_TUTORIAL, value ? 1 : 0);
    }
    public static bool IsSkipTutorial()
    {
        return PlayerPrefs.GetInt(IS_SKIP_TUTORIAL, 0) == 1;
    }

    public static bool IsFirstTimeUseMissileSupport()
    {
        // Defaults to 1, so this reports true until SetFirstTimeUseMissileSupport(false) is
        // called, unlike the other flags here, which default to false.
        return PlayerPrefs.GetInt(IS_FIRST_TIME_USE_MISSILE_SUPPORT, 1) == 1;
    }

    public static void SetFirstTimeUseMissileSupport(bool enable)
    {
        PlayerPrefs.SetInt(IS_FIRST_TIME_USE_MISSILE_SUPPORT, enable ? 1 : 0);
    }

    public static bool IsCanUseMissileSupport()
    {
        return PlayerPrefs.GetInt(IS_CAN_USE_MISSILE_SUPPORT, 0) == 1;
    }
    public static void SetCanUseMissileSupportStatus(bool enable)
    {
        PlayerPrefs.SetInt(IS_CAN_USE_MISSILE_SUPPORT,enable? 1 : 0);
    }

    public static bool IsPassIntro()
    {
        return PlayerPrefs.GetInt(IS_PASS_INTRO, 0) == 1;
    }
    public static void SetIsPassIntro(bool enable)
    {
        PlayerPrefs.SetInt(IS_PASS_INTRO, enable ? 1 : 0);
    }

    #region GOLD

    /// <summary>
    /// Negative amounts spend gold and the total is clamped at zero, but the event still carries
    /// the requested amount: 5 gold plus -8 stores 0 and reports amounts -8 with currentTotalGolds
    /// 0.
    /// </summary>
    public static void AddGolds(int amounts)
    {
        int _golds = GetGolds();
        _golds += amounts;
        if (_golds <= 0)
            _golds = 0;
        PlayerPrefs.SetInt(GOLD_KEY, _golds);
        OnGoldChange _goldChangeEvent = new OnGoldChange()
        {
            amounts = amounts,
            currentTotalGolds = _golds
        };
        // The event is raised on every call, including when amounts is 0, so EventManager.Instance
        // must exist whenever gold changes.
        EventManager.Instance.TriggerEvent(_goldChangeEvent);
    }

    public static int GetGolds()
    {
        return PlayerPrefs.GetInt(GOLD_KEY, 0);
    }

    #endregion

    #region RUBY

    /// <summary>
    /// Same clamping and event flow as AddGolds, applied to the ruby total and raised as an
    /// OnRubyChange event.
    /// </summary>
    public static void AddRubys(int amounts)
    {
        int _rubys = GetRubys();
        _rubys += amounts;
        if (_rubys <= 0)
            _rubys = 0;
        PlayerPrefs.SetInt(RUBY_KEY, _rubys);
        OnRubyChange _rubyChangeEvent = new OnRubyChange()
        {
            amounts = amounts,
            currentTotalRubys = _rubys
        };
        EventManager.Instance.TriggerEvent(_rubyChangeEvent);
    }

    public static int GetRubys()
    {
        return PlayerPrefs.GetInt(RUBY_KEY, 0);
    }


    #endregion

    #region X2 DOUBLE COINS

    /// <summary>
    /// Stores whatever float time the caller passes; the getter returns 0 when none was saved.
    /// </summary>
    public static void SetLastX2Time(float time)
    {
        PlayerPrefs.SetFloat(LAST_X2_TIME, time);
    }

    public static float GetLastX2Time()
    {
        return PlayerPrefs.GetFloat(LAST_X2_TIME, 0);
    }

    public static float GetLastHalloweenPlay()
    {
        return PlayerPrefs.GetFloat(LAST_HALLOWEEN_TIME, 0);
    }

    public static void SetLastHalloweenPlay(float value)
    {
        PlayerPrefs.SetFloat(LAST_HALLOWEEN_TIME, value);
    }


    #endregion

    #region BONUS COINS

    public static void SetBonusCoins(int bonusCoins)
    {
        PlayerPrefs.SetInt(BONUS_COINS, bonusCoins);
    }

    public static int GetBonusCoins()
    {
        return PlayerPrefs.GetInt(BONUS_COINS, 0);
    }

    #endregion

    #region TUT

    public static void SetTutCount(int tutCount)
    {
        PlayerPrefs.SetInt(TUT_KEY, tutCount);
    }

    public static int GetTutCount()
    {
        return PlayerPrefs.GetInt(TUT_KEY, 0);
    }

    public static void SetTutChainIndex(int index)
    {
        PlayerPrefs.SetInt(TUT_CHAIN_INDEX, index);
    }

    public static int GetTutChainIndex()
    {
        return PlayerPrefs.GetInt(TUT_CHAIN_INDEX, 0);
    }
    #endregion


    #region WEAPON

    /// <summary>
    /// Writes each enum's integer followed by a slash, so types 2 and 5 become 2/5/; a null list
    /// returns early and keeps the previously saved string.
    /// </summary>
    public static void SetEquipedWeapon(List<WEAPON_TYPE> weapons)
    {
        if(weapons == null)
        {
            return;
        }
        string weaponsString = string.Empty;
        for (int i = 0; i < weapons.Count; i++)
        {
            weaponsString += ((int)weapons[i]) + "/";
        }
        PlayerPrefs.SetString(EQUIPED_WEAPON, weaponsString);
    }

    public static List<WEAPON_TYPE> GetEquipedWeapon()
    {
        List<WEAPON_TYPE> equipedWeapons = new List<WEAPON_TYPE>();
        // With no saved key this yields an empty string, which splits into one empty piece, so the
        // result is an empty list.
        string equipedWeapon = PlayerPrefs.GetString(EQUIPED_WEAPON);
        if (equipedWeapon == null)
        {
            return equipedWeapons;
        }
        // The trailing slash leaves an empty last piece; int.Parse throws on it and the empty
        // catch skips it, as it does any other piece that cannot be parsed.
        var weaponTypes = equipedWeapon.Split('/');
        for (int i = 0; i < weaponTypes.Length; i++)
        {
            try
            {
                equipedWeapons.Add((WEAPON_TYPE)int.Parse(weaponTypes[i]));
            }
            catch (Exception) { }
        }
        return equipedWeapons;
    }
    #endregion

    /// <summary>
    /// These pass-throughs take caller-supplied keys, so passing one of the constants above
    /// overwrites that typed value.
    /// </summary>
    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
    public static string GetString(string key, string defValue)
    {
        return PlayerPrefs.GetString(key, defValue);
    }
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
    public static int GetInt(string key, int defValue)
    {
        return PlayerPrefs.GetInt(key, defValue);
    }

}
