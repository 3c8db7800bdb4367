/*
 * Keeps static caches of the mission, character and ball tables loaded through DataReader.
 * InitData loads the three keyed tables once and then sets the done flag. Each lookup reloads its
 * table on demand when the cache is null or empty, so lookups also work before InitData runs. The
 * mission and character lists come from a separate DataReader call and are built lazily on first
 * request.
 */
using System;
using System.Collections.Generic;

public class DataManager 
{
	public static bool initFlag = false;
	public static bool initDoneFlag = false;
	private static Dictionary<string,MissionData> mMissionDataDic= new Dictionary<string, MissionData>();
	private static List<MissionData> mMissionDataList = new List<MissionData>();
	private static Dictionary<string,CharacterData> mCharacterDataDic= new Dictionary<string, CharacterData>();
	private static List<CharacterData> mCharacterDataList = new List<CharacterData>();
    private static Dictionary<string, BallData> mBallDataDic= new Dictionary<string, BallData>();

    public static bool DataInitFinishFlag {
		get { return initDoneFlag; }
	}

	public static void InitData ()
	{
		// initFlag is set before loading begins, so repeated calls return at once and InitData
		// never loads twice.
		if (initFlag)
		{
			return;
		}
		initFlag = true;
		ClearAllList();

		mMissionDataDic = DataReader.LoadTable<string, MissionData>("MissionData", "ID");  
		mCharacterDataDic = DataReader.LoadTable<string, CharacterData>("CharacterData", "ID");   
        mBallDataDic = DataReader.LoadTable<string, BallData>("BallData", "ID");   
		initDoneFlag = true;
    }

	/// <summary>
	/// Only the mission list is cleared; the character list keeps whatever it held.
	/// </summary>
	private static void ClearAllList () {
		mMissionDataList.Clear();
	}

	public static MissionData GetMissionDataById(string ID)
	{
		if (mMissionDataDic == null || mMissionDataDic.Count == 0) {
			mMissionDataDic = DataReader.LoadTable<string, MissionData>("MissionData", "ID");   
		}

		return DataReader.GetTableRow<string, MissionData>(mMissionDataDic, ID);
	}
	public static List<MissionData> GetMissionDataList() { 
		if (mMissionDataList == null || mMissionDataList.Count == 0) {
			mMissionDataList = DataReader.LoadImportData<MissionData>("MissionData");   
			// Orders missions by their Sort field ascending; for example Sort 3 comes before Sort
			// 7 because 3-7 is negative. The returned list is the cached instance that every
			// caller shares.
			mMissionDataList.Sort((MissionData x, MissionData y)=>{
				return x.Sort-y.Sort;
			});
		}
		return mMissionDataList;
	}

	public static CharacterData GetCharacterDataById(string ID)
	{
		if (mCharacterDataDic == null || mCharacterDataDic.Count == 0) {
			mCharacterDataDic = DataReader.LoadTable<string, CharacterData>("CharacterData", "ID");   
		}

		return DataReader.GetTableRow<string, CharacterData>(mCharacterDataDic, ID);
	}
	public static List<CharacterData> GetCharacterDataList() { 
		if (mCharacterDataList == null || mCharacterDataList.Count == 0) {
			mCharacterDataList = DataReader.LoadImportData<CharacterData>("CharacterData");   
		}
		return mCharacterDataList;
	}

    public static BallData GetBallDataById(string ID)
    {
        if (mBallDataDic == null || mBallDataDic.Count == 0)
        {
            mBallDataDic = DataReader.LoadTable<string, BallData>("BallData", "ID");
        }

        return DataReader.GetTableRow<string, BallData>(mBallDataDic, ID);
    }
}
