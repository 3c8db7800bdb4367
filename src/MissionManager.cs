using UnityEngine;

/// <summary>
/// Keeps the missions of the MissionData table in PlayerPrefsManager's mission values and states.
/// A mission whose value reaches its Target moves from state 0 to 1 (done) and adds one to the
/// target-mission value that unlocks characters. Levels reached and the tutorial are read from the
/// saved progress; the other types count what UpdateMissionValue adds.
/// </summary>
public class MissionManager
{
	public void UpdateMissionValue (GameDefine.MISSIONTYPE type, int add)
	{
		foreach (MissionData data in DataManager.GetMissionDataList ()) {
			if (data.Type == (int)type && PlayerPrefsManager.GetMissionState (data.ID) == 0) {
				PlayerPrefsManager.SetMissionValue (data.ID, PlayerPrefsManager.GetMissionValue (data.ID) + add);
			}
		}
		UpdateMissionReminder (type);
	}

	/// <summary>
	/// Saves the gold as the value of the coin missions.
	/// </summary>
	public void SaveCoinsMission ()
	{
		int gold = (int)System.Math.Min (PlayerPrefsManager.Gold, int.MaxValue);
		foreach (MissionData data in DataManager.GetMissionDataList ()) {
			if (data.Type == (int)GameDefine.MISSIONTYPE.COLLECT_COINS && PlayerPrefsManager.GetMissionValue (data.ID) < gold) {
				PlayerPrefsManager.SetMissionValue (data.ID, gold);
			}
		}
		UpdateMissionReminder (GameDefine.MISSIONTYPE.COLLECT_COINS);
	}

	/// <summary>
	/// Marks the missions of type that reached their Target as done, and lights the character
	/// reminder when that raised the target-mission value.
	/// </summary>
	public void UpdateMissionReminder (GameDefine.MISSIONTYPE type)
	{
		bool isDone = false;
		foreach (MissionData data in DataManager.GetMissionDataList ()) {
			if (data.Type == (int)type && PlayerPrefsManager.GetMissionState (data.ID) == 0 && GetMissionValue (data) >= data.Target) {
				PlayerPrefsManager.SetMissionState (data.ID, 1);
				PlayerPrefsManager.SetTargetMissionValue ();
				isDone = true;
			}
		}
		if (isDone && MonoSingleton<UIManager>.Instance != null) {
			MonoSingleton<UIManager>.Instance.ui_character.UpdateReminder ();
		}
	}

	int GetMissionValue (MissionData data)
	{
		switch ((GameDefine.MISSIONTYPE)data.Type) {
		case GameDefine.MISSIONTYPE.LEVEL_UP_TIMES:
			return PlayerPrefsManager.GetBallMaxID ();
		case GameDefine.MISSIONTYPE.COMPLETE_TUTORIAL:
			return PlayerPrefsManager.Guide_Upgrade ? 0 : 1;
		default:
			return PlayerPrefsManager.GetMissionValue (data.ID);
		}
	}
}
