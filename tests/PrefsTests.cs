/*
 * Checks the saved-preference wrapper: first-run defaults, gold and mission values, ball ownership
 * flags and their events, arrow bits, stored longs, and that a save file carries progress into the
 * next start. Log swaps the console writer to capture what an action prints, which tests compare
 * with expected lines.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PrefsTests
{
	/// <summary>What action writes to the log.</summary>
	static string Log (Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		try {
			action ();
		} finally {
			// Restored in finally so a throwing action does not leave later tests writing into
			// this buffer.
			Console.SetOut (console);
		}
		return log.ToString ();
	}

	[Fact]
	public void TheFirstRunSetsUpOnceAndARiseInGoldSavesTheCoinMission ()
	{
		Scene.StartFresh ();
		Assert.True (PlayerPrefsManager.GetHasBall (1));
		Assert.Equal (300, PlayerPrefsManager.Gold);
		Assert.True (PlayerPrefsManager.CheckIsNewUser ());
		// Raising gold to 500 is expected to set the coin mission, id 4, to the same value.
		PlayerPrefsManager.Gold = 500;
		Assert.Equal (500, PlayerPrefsManager.GetMissionValue ("4"));
		// A second init must not reset gold to 300.
		PlayerPrefsManager.InitatePlayerPrefs ();
		Assert.Equal (500, PlayerPrefsManager.Gold);
		// Gold reads the string key GoldLong, so writing that key changes the value.
		PlayerPrefs.SetString ("GoldLong", "1234");
		Assert.Equal (1234, PlayerPrefsManager.Gold);
	}

	[Fact]
	public void AnOldSaveReadsItsFlagsAndSetHasBallOnlyRaisesWithOneEventPerNewId ()
	{
		PlayerPrefs.DeleteAll ();
		Assert.Equal ("", Log (() => PlayerPrefsManager.SetHasBall (1, true)));
		PlayerPrefs.DeleteAll ();
		for (int i = 1; i <= 3; i++)
			PlayerPrefsManager.SetBool ("HasBall_" + i, true);
		Assert.Equal (3, PlayerPrefsManager.GetBallMaxID ());
		Assert.False (PlayerPrefsManager.GetHasBall (4));
		Assert.Equal ("", Log (() => PlayerPrefsManager.SetHasBall (2, true)));
		Assert.Equal (3, PlayerPrefsManager.GetBallMaxID ());
		// The max owned id is 3, so owning 5 prints one event for each id from 4 to 5, not one for
		// 5 alone.
		string log = Log (() => PlayerPrefsManager.SetHasBall (5, true));
		Assert.Equal ("Flurry event: level_FirstWin 4\nFlurry event: level_FirstWin 5\n", log.Replace ("\r", ""));
		Assert.True (PlayerPrefsManager.GetHasBall (5));
	}

	[Fact]
	public void ArrowsAreNewUntilTheirBitIsSetOnceTheMaxBallReachesThem ()
	{
		PlayerPrefs.DeleteAll ();
		PlayerPrefsManager.SetHasBall (2, true);
		Assert.False (PlayerPrefsManager.IsNewArrow (0));
		Assert.True (PlayerPrefsManager.IsNewArrow (1));
		Assert.False (PlayerPrefsManager.IsHaveNewArrow ());
		PlayerPrefsManager.SetHasBall (3, true);
		Assert.True (PlayerPrefsManager.IsHaveNewArrow ());
		PlayerPrefsManager.GetArrowValue ();
		// ArrowValue ends at 3, binary 11, holding bits 0 and 1; the repeated call leaves it
		// unchanged.
		PlayerPrefsManager.SetArrowValue (1);
		PlayerPrefsManager.SetArrowValue (1);
		Assert.Equal (3, PlayerPrefs.GetInt ("ArrowValue"));
		Assert.False (PlayerPrefsManager.IsHaveNewArrow ());
	}

	[Fact]
	public void TheTutorialEndShowsTheFeatureViewAndDefaultsReadUntilSaved ()
	{
		Scene.StartFresh ();
		Assert.Contains ("Platform: ShowFeatureView", Log (() => PlayerPrefsManager.Guide_Upgrade = false));
		Assert.Equal (1, PlayerPrefsManager.GetMissionState ("6"));
		Assert.Equal (1, PlayerPrefsManager.GetTargetMissionVlue ());

		PlayerPrefsManager.SetCharacterState ("1", 0);
		Assert.Equal (2, PlayerPrefsManager.GetCharacterState ("1"));
		Assert.Equal (1, PlayerPrefsManager.Stength_Level);
		Assert.Equal (3, PlayerPrefsManager.All_Level);
		Assert.Equal (GameController.MaxUpgradeTimes, PlayerPrefsManager.CurFreeUpgradeTime);
		PlayerPrefsManager.CurFreeUpgradeTime = 0;
		Assert.Equal (0, PlayerPrefsManager.CurFreeUpgradeTime);
		PlayerPrefsManager.LastOfflineTime = 1798156800000L;
		Assert.Equal (1798156800000L, PlayerPrefsManager.LastOfflineTime);
		// An absent key returns the given default; long.MaxValue comes back whole, so the long is
		// stored without loss.
		Assert.Equal (7, PlayerPrefsManager.GetLong ("Nothing", 7));
		PlayerPrefsManager.SetLong ("Nothing", long.MaxValue);
		Assert.Equal (long.MaxValue, PlayerPrefsManager.GetLong ("Nothing", 7));
	}

	[Fact]
	public void ProgressSavedInOneRunIsThereAtTheNextStart ()
	{
		// GetTempFileName creates the file; deleting it makes the first Load start from an empty
		// save.
		string path = Path.GetTempFileName ();
		File.Delete (path);
		PlayerPrefs.Load (path);
		Host.Start ();
		ShotTests.LaunchAndPlace (new Vector3 (0f, 0.2f, 50f), Vector3.zero, false);
		Assert.True (Scene.RunUntilSwing ());
		PlayerPrefsManager.SetHasBall (2, true);
		Scene.Tap ("BallBtn");
		Scene.Tap ("GolfButton_02");
		PlayerPrefs.Save ();

		// Reloading the same path before the second start shows the values came from the file.
		PlayerPrefs.Load (path);
		File.Delete (path);
		Host.Start ();
		Assert.Equal (50, PlayerPrefsManager.MaxDistance);
		// 310 is the 300 starting gold plus the 10 a shot awards.
		Assert.Equal (310, PlayerPrefsManager.Gold);
		Assert.Equal ("Ball_2(Clone)", BallPanelTests.ActiveModel ());
	}
}
