/*
 * Wraps Unity PlayerPrefs in static properties and helpers that persist player progress: upgrade
 * levels, gold, best distance, owned balls, settings, tutorial flags, arrow unlocks, mission
 * counters and character states. Booleans are stored as 1 or 0 ints, and long values as decimal
 * strings, because PlayerPrefs has no bool or long type. A few setters reach into the running
 * GameController to update missions, so they depend on that singleton.
 */
using System;
using UnityEngine;


public class PlayerPrefsManager 
{
	private const string LastBallName = "HasLastBall70";

	/// <summary>
	/// Upgrade levels start at 1 when no value has been stored.
	/// </summary>
	public static int Stength_Level
	{
		get
		{
			return PlayerPrefs.GetInt("Stength_Level",1);
		}

		set
		{
			PlayerPrefs.SetInt("Stength_Level",value);
		}
	}

	public static int Gold_Level
	{
		get
		{
			return  PlayerPrefs.GetInt("Gold_Level",1);
		}
		
		set
		{
			PlayerPrefs.SetInt("Gold_Level",value);
		}
	}
	
	public static int Elasticity_Level
	{
		get
		{
			return  PlayerPrefs.GetInt("Elasticity_Level",1);
		}
		
		set
		{
			PlayerPrefs.SetInt("Elasticity_Level",value);
		}
	}
	
	public static int Speed_Level
	{
		get
		{
			return PlayerPrefs.GetInt("Speed_Level",1);
		}
		
		set
		{
			PlayerPrefs.SetInt("Speed_Level",value);
		}
	}

	/// <summary>
	/// Sums speed, elasticity and strength only, leaving out Gold_Level; with no saved data it
	/// returns 3.
	/// </summary>
	public static int All_Level
	{
		get
		{
			return Speed_Level+Elasticity_Level+Stength_Level;
		}
	}

	/// <summary>
	/// The setter compares the new amount with goldLong, the last value set in this session (0 at
	/// launch). It asks the mission manager to record coins only when the amount rises and a
	/// GameController exists.
	/// </summary>
	public static long Gold
	{
		get
		{
			return GetLong("GoldLong");
		}

		set
		{
			PlayerPrefs.SetString("GoldLong",value.ToString());
			if (goldLong < value && MonoSingleton<GameController>.Instance!=null)
			{
				MonoSingleton<GameController>.Instance.CurMissionManager.SaveCoinsMission();
			}
			goldLong = value;
		}
	}

	public static int MaxDistance
	{
		get
		{
			return PlayerPrefs.GetInt("MaxDistance", 0);
		}

		set
		{
			PlayerPrefs.SetInt("MaxDistance",value);
		}
	}

	public static float MaxDistanceX
	{
		get
		{
			return PlayerPrefs.GetFloat("MaxDistanceX", 0.0f);
		}

		set
		{
			PlayerPrefs.SetFloat("MaxDistanceX",value);
		}
	}

	public static float MaxDistanceY
	{
		get
		{
			return PlayerPrefs.GetFloat("MaxDistanceY", 0.0f);
		}
		
		set
		{
			PlayerPrefs.SetFloat("MaxDistanceY",value);
		}
	}

	public static Vector3 GetMaxDistancePos()
	{
		return new Vector3(MaxDistanceX, MaxDistanceY, MaxDistance);
	}

	/// <summary>
	/// Ownership is stored as a single highest ID, so owning ball N counts as owning every ball up
	/// to N. When HasBallMaxID is still 0, this rebuilds it from the per-ball HasBall_i flags,
	/// counting up until the first unset one. For example, with HasBall_1 and HasBall_2 set it
	/// stores 2, and any ballId up to 2 then returns true.
	/// </summary>
	public static bool GetHasBall(int ballId)
	{
		int hasMaxLevel = PlayerPrefs.GetInt("HasBallMaxID", 0);
		if (hasMaxLevel==0)
		{
			for (int i=1; i<Int32.MaxValue; i++)
			{
				if (GetBool("HasBall_"+i.ToString(), false))
				{
					hasMaxLevel=i;
				}
				else
				{
					break;
				}
			}
			PlayerPrefs.SetInt("HasBallMaxID", hasMaxLevel);
		}
		return hasMaxLevel>=ballId;
	}

	/// <summary>
	/// Only ever raises the stored highest ID; a ballId at or below it changes nothing.
	/// </summary>
	public static void SetHasBall(int ballId, bool hasBall)
	{
		int hasMaxLevel = PlayerPrefs.GetInt("HasBallMaxID", 0);
		if (hasMaxLevel<ballId)
		{
			PlayerPrefs.SetInt("HasBallMaxID", ballId);
			// For a ballId above 1, reports each newly reached ID to MyFlurry; raising the maximum
			// from 2 to 5 sends 3, 4 and 5.
			if (ballId>1)
			{
				for (int i=hasMaxLevel+1; i<=ballId; i++)
				{
					// 发送flurry通知
					MyFlurry.level_FirstWin(i);
				}
			}
		    
		}        
	}
	
	public static int GetBallMaxID()
	{
		int hasMaxLevel = PlayerPrefs.GetInt("HasBallMaxID", 0);
		// Uses the same rebuild from the HasBall_i flags as GetHasBall; if none are set it stores
		// 0 again, so the scan repeats on the next call.
		if (hasMaxLevel==0)
		{
            // 不知道从哪个版本开始不会保存这个ID了，兼容起来
			for (int i=1; i<Int32.MaxValue; i++)
			{
				if (GetBool("HasBall_"+i.ToString()))
				{
					hasMaxLevel=i;
				}
				else
				{
					break;
				}
			}
			PlayerPrefs.SetInt("HasBallMaxID", hasMaxLevel);
		}
		return hasMaxLevel;
	}

	public static int CurBall
	{
		get
		{
			return PlayerPrefs.GetInt("CurBall",1);
		}

		set
		{
			PlayerPrefs.SetInt("CurBall",value);
		}
	}

	public static int CurFreeUpgradeTime
	{
		get
		{
			return PlayerPrefs.GetInt("CurFreeUpgradeTime", GameController.MaxUpgradeTimes);
		}

		set
		{
			PlayerPrefs.SetInt("CurFreeUpgradeTime",value);
		}
	}

	public static long LastOfflineTime
	{
		get
		{
			return long.Parse(PlayerPrefs.GetString("LastOfflineTime","0"));
		}

		set
		{
			PlayerPrefs.SetString("LastOfflineTime", value.ToString());
		}
	}

	public static bool Guide_Swing
	{
		get
		{
			return GetBool("Guide_Swing",true);
		}
		
		set
		{
			SetBool("Guide_Swing",value);
		}
	}
	
	public static bool Guide_Click_Reward
	{
		get
		{
			return GetBool("Guide_Click_Reward",true);
		}
		
		set
		{
			SetBool("Guide_Click_Reward",value);
		}
	}

	public static bool Guide_Upgrade
	{
		get
		{
			return GetBool("Guide_Upgrade",true);
		}
		
		set
		{
			SetBool("Guide_Upgrade",value);
			
			// Clearing the upgrade tutorial flag shows the feature view and reports the tutorial
			// mission as complete; this assumes a GameController instance exists.
			if (!value)
			{
				Platform.ShowFeatureView();
				MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionReminder(GameDefine.MISSIONTYPE.COMPLETE_TUTORIAL);
			}
		}
	}

    public static bool IsNotificationOn
    {
        get
        {
            return GetBool("IsNotificationOn", true);
        }

        set
        {
            SetBool("IsNotificationOn", value);
        }
    }
    public static bool IsBGMOn
	{
		get
		{
            return GetBool("IsBGMOn", true);
		}
		
		set
		{
            SetBool("IsBGMOn", value);
		}
	}
	
	public static bool IsSounEffectOn
	{
		get
		{
            return GetBool("IsSounEffectOn", true);
		}
		
		set
		{
            SetBool("IsSounEffectOn", value);
		}
	}

	public static bool HasRate
	{
		get
		{
			return GetBool("HasRate", false);
		}
		
		set
		{
			SetBool("HasRate",value);
		}
	}
	
	public static int GetRateCount
	{
		get
		{
            return PlayerPrefs.GetInt("RateCount", RateCount);
		}
		
		set
		{
			PlayerPrefs.SetInt("RateCount",value);
		}
	}

	private static bool HasInit
	{
		get
		{
			return GetBool("HasInit", false);
		}
		
		set
		{
			SetBool("HasInit", value);
		}
	}

	public static bool HasLastBallClick
	{
		get
		{
			return GetBool(LastBallName, false);
		}
		
		set
		{
			SetBool(LastBallName, value);
		}
	}

	public static bool IsFirstPlay
	{
		get
		{
			return PlayerPrefs.GetInt("firstplay",1)==1;
		}
		// Writes 0 whatever value is assigned, so any assignment marks first play as done for
		// good.
		set
		{
			PlayerPrefs.SetInt("firstplay",0);
		}
	}
	
	public static bool GetBool(string name, bool defaultValue = false)
	{
		return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1 ? true : false;
	}
	
	public static void SetBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}

	public static long GetLong(string name,long defaultValue = 0)
	{
		string s = PlayerPrefs.GetString (name, string.Empty);
		// A missing key comes back as the empty default and yields defaultValue; any other text
		// must parse as a long.
		return s.Equals (string.Empty) ? defaultValue : long.Parse (s);
	}

	public static void SetLong(string name ,long value)
	{
		PlayerPrefs.SetString (name, value.ToString ());
	}

	/// <summary>
	/// Runs its body once per install, guarded by HasInit. It grants ball 1, sets 300 gold through
	/// the Gold setter and marks the player as a new user.
	/// </summary>
	public static void InitatePlayerPrefs()
	{
		if (!HasInit)
		{
			SetHasBall(1, true);
			Gold = 300;
			HasInit = true;

			PlayerPrefs.SetInt("IsNewUser",1);
		}
		
	}

	public static bool CheckIsNewUser()
	{
		if (PlayerPrefs.GetInt("IsNewUser", 0) == 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Last gold amount set this session, used only to detect increases in the Gold setter.
	/// </summary>
	private static long goldLong = 0;
    public static int RateCount = 15;
    private static int ArrowValue;

    public static int GetCurArrow()
    {
        return PlayerPrefs.GetInt("CurrentArrow", 0);
    }

    public static void SetCurArrow(int index)
    {
        PlayerPrefs.SetInt("CurrentArrow", index);
    }
    public static int GetArrowValue()
    {
        // The mask defaults to 1, so arrow 0 counts as already seen.
        ArrowValue = PlayerPrefs.GetInt("ArrowValue",1);
        return ArrowValue;
    }
    public static bool IsNewArrow(int index)
    {
        if ((GetArrowValue() & (1 << index))== 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns true if any arrow whose unlock threshold is at or below the highest owned ball ID
    /// still has its bit clear in the mask.
    /// </summary>
    public static bool IsHaveNewArrow()
    {
        int curBall = GetBallMaxID();
        for (int i = 0; i < GameDefine.ArrowUnlocks.Length; i++)
        {
            if (curBall >= GameDefine.ArrowUnlocks[i]) //轮胎默认解锁
            {
                if (IsNewArrow(i))
                    return true; ;
            }
        }
        return false;
    }
    /// <summary>
    /// Works from the cached ArrowValue field, so GetArrowValue must have run earlier in the
    /// session. Otherwise the field is 0 and the write drops previously stored bits. Setting index
    /// 2 on a loaded mask of 1 stores 5.
    /// </summary>
    public static void SetArrowValue(int index)
    {
        if ((ArrowValue & (1<<index)) == 0)
        {
            ArrowValue += (1 << (index & 31));
            PlayerPrefs.SetInt("ArrowValue", ArrowValue);
        }


    }

	public static int GetMissionValue(string id)
	{
		return PlayerPrefs.GetInt("missionvalue"+id,0);
	}

	public static void SetMissionValue(string id, int value)
	{
		PlayerPrefs.SetInt("missionvalue"+id,value);
	}

	public static int GetMissionState(string id)
	{
		return PlayerPrefs.GetInt("missionstate"+id,0);
	}
	
	public static void SetMissionState(string id, int value)
	{
		PlayerPrefs.SetInt("missionstate"+id,value);
	}

	public static int GetTargetMissionVlue()
	{
		return PlayerPrefs.GetInt("TargetMissionValue",0);
	}

    public static void SetTargetMissionValue(int add = 1)
	{
		int value = GetTargetMissionVlue();
		PlayerPrefs.SetInt("TargetMissionValue",value+add);
	}

	public static int GetCurCharacter()
	{
		return PlayerPrefs.GetInt("CurCharacter",0);
	}



	public static void SetCurCharacter(int value)
	{
		PlayerPrefs.SetInt("CurCharacter",value);
	}

	public static int GetCharacterState(string id)
	{
		// Character "1" is always reported as state 2, whatever is stored for it.
		if (id.Equals("1"))
			return 2;
		
		return PlayerPrefs.GetInt("CharacterState"+id,0);
	}
	
	public static void SetCharacterState(string id, int value)
	{
		PlayerPrefs.SetInt("CharacterState"+id,value);
	}
}
