/*
 * These tests cover the character panel: claiming and picking a character, previewing a locked one
 * without saving it, the reminder flag set by claimable characters and mission progress, and the
 * item pool growing and hiding items. Item names are offset from the data: ItemNN is expected to
 * be character id NN + 1 and PlayerModelName index NN. Each test begins with Scene.StartFresh.
 */
using UnityEngine;
using Xunit;

public class CharacterPanelTests
{
	static UI_Character Panel { get { return MonoSingleton<UIManager>.Instance.ui_character; } }

	/// <summary>
	/// This is the active child models under the player, read through BallPanelTests.ActiveModel.
	/// </summary>
	static string PlayerModel ()
	{
		return BallPanelTests.ActiveModel (SingletonUnity<PlayerController>.Instance.transform);
	}

	[Fact]
	public void ClaimingAndPickingCharacterTwoSavesItAndShowsItsModel ()
	{
		Scene.StartFresh ();
		// The mission target is raised before Host.Start, so the panel is expected to light its
		// reminder when it is built.
		PlayerPrefsManager.SetTargetMissionValue ();
		Host.Start ();
		Assert.True (Panel.CharacterRemindFlag.enabled);
		Scene.Tap ("CharacterBtn");
		Host.Wait (1);
		Assert.Equal (8, Panel.ItemList.Count);
		Assert.Contains ("camera PlayerFeature", Host.Screen ());
		Assert.DoesNotContain ("Swing [", Host.Screen ());
		// Item01 stands for character "2"; claiming it sets that character's state to 2 and turns
		// the reminder off.
		Scene.Tap ("Item01");
		Assert.Equal (2, PlayerPrefsManager.GetCharacterState ("2"));
		Assert.False (Panel.CharacterRemindFlag.enabled);
		Scene.Tap ("Character_BigBack");
		Host.Wait (1);
		// The saved current character is the zero-based index 1, which matches character id "2".
		Assert.Equal (1, PlayerPrefsManager.GetCurCharacter ());
		Assert.Equal (GameDefine.PlayerModelName [1] + "(Clone)", PlayerModel ());
		Assert.Contains ("Swing [", Host.Screen ());
		Assert.Contains ("MissionBtn", Host.Screen ());
	}

	[Fact]
	public void ALockedItemOnlyPreviewsAndClosingRestoresTheSavedCharacter ()
	{
		Scene.StartFresh ();
		// Tapping the locked Item02 swaps in model 2 as a preview only. Host.Back then brings back
		// the saved character 0.
		Scene.Tap ("CharacterBack");
		Scene.Tap ("Item02");
		Assert.Equal (GameDefine.PlayerModelName [2] + "(Clone)", PlayerModel ());
		Assert.Equal (0, PlayerPrefsManager.GetCharacterState ("3"));
		Host.Back ();
		Assert.Equal (0, PlayerPrefsManager.GetCurCharacter ());
		Assert.Equal (GameDefine.PlayerModelName [0] + "(Clone)", PlayerModel ());
	}

	[Fact]
	public void TheReminderLightsForClaimableOrReachedCharactersAndMissionsRaiseTheValue ()
	{
		Scene.StartFresh ();
		Assert.False (Panel.CharacterRemindFlag.enabled);
		PlayerPrefsManager.SetCharacterState ("5", 1);
		Panel.UpdateReminder ();
		Assert.True (Panel.CharacterRemindFlag.enabled);

		Scene.StartFresh ();
		// A target value of 2 is expected to make character "3" claimable (state 1) and leave "4"
		// at 0.
		PlayerPrefsManager.SetTargetMissionValue (2);
		Panel.UpdateReminder ();
		Assert.True (Panel.CharacterRemindFlag.enabled);
		Assert.Equal (1, PlayerPrefsManager.GetCharacterState ("3"));
		Assert.Equal (0, PlayerPrefsManager.GetCharacterState ("4"));

		Scene.StartFresh ();
		// Fly distance adds up across calls: 499 leaves the target at 0, and one more, 500 in all,
		// raises it to 1.
		MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionValue (GameDefine.MISSIONTYPE.FLY_DISTANCE, 499);
		Assert.Equal (0, PlayerPrefsManager.GetTargetMissionVlue ());
		MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionValue (GameDefine.MISSIONTYPE.FLY_DISTANCE, 1);
		Assert.Equal (1, PlayerPrefsManager.GetTargetMissionVlue ());
		Assert.True (Panel.CharacterRemindFlag.enabled);
	}

	[Fact]
	public void ThePoolGrowsByClonesAndHidesItemsPastTheData ()
	{
		Scene.StartFresh ();
		// The data list is changed in place, so the panel sees the extra entry. Removing it
		// afterwards returns the data to its eight entries.
		var list = DataManager.GetCharacterDataList ();
		CharacterData extra = DataManager.GetCharacterDataById ("8");
		list.Add (extra);
		Panel.UpdateCharacterInfo ();
		// A ninth data entry makes the pool clone a new item, named Item08.
		Assert.Equal (9, Panel.ItemList.Count);
		Assert.Equal ("Item08", Panel.ItemList [8].name);
		list.Remove (extra);
		Panel.UpdateCharacterInfo ();
		// After the data shrinks, the surplus item is kept in the pool but hidden.
		Assert.False (Panel.ItemList [8].gameObject.activeSelf);
		Assert.True (Panel.ItemList [7].gameObject.activeSelf);
	}
}
