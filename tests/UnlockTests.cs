/*
 * Checks ball unlocking: a shot to 80 passes ball 2's unlock distance, owns and selects it, and
 * opens the ball panel locked against input until the cup popup closes, after which the panel
 * closes by itself unless closed by hand.
 */
using UnityEngine;
using Xunit;

public class UnlockTests
{
	static UI_Ball Panel { get { return MonoSingleton<UIManager>.Instance.ui_Ball; } }

	/// <summary>A first shot past ball 2's unlock distance, with the popup tween run to its end.</summary>
	static void ShotPastTheUnlockDistance ()
	{
		Scene.StartFresh ();
		ShotTests.LaunchAndPlace (new Vector3 (0f, 0.2f, 80f), Vector3.zero);
		Assert.True (Scene.RunUntilSwing ());
		Assert.True (Panel.isForceLockState);
		Host.Wait (1);
	}

	[Fact]
	public void AShotPastTheUnlockDistanceOwnsSelectsAndThenClosesByItself ()
	{
		ShotPastTheUnlockDistance ();
		Assert.True (PlayerPrefsManager.GetHasBall (2));
		Assert.Equal (2, PlayerPrefsManager.CurBall);
		Assert.Equal ("Ball_2(Clone)", BallPanelTests.ActiveModel ());
		Assert.Contains ("Cup_Label: Level 2", Host.Screen ());
		Scene.Tap ("Cup_Close");
		// The panel is still open 4.5 s after the cup closes and gone 0.6 s later.
		Host.Wait (4.5f);
		Assert.True (Panel.backButton.activeSelf);
		Host.Wait (0.6f);
		Assert.False (Panel.backButton.activeSelf);
		Host.Wait (1);
		Assert.Contains ("MissionBtn", Host.Screen ());
	}

	[Fact]
	public void TheForcedLockIgnoresTapsUntilTheCupClosesAndAToggleCancelsTheAutoClose ()
	{
		ShotPastTheUnlockDistance ();
		Scene.Tap ("BallPanel_Back");
		Scene.Tap ("GolfButton_01");
		// While locked, the back button, a ball pick and the back key all leave the panel open and
		// ball 2 selected.
		Host.Back ();
		Assert.True (Panel.backButton.activeSelf);
		Assert.Equal (2, PlayerPrefsManager.CurBall);

		Scene.Tap ("Cup_Close");
		// Closing the panel by hand stops the timed close from acting; six seconds later it stays
		// shut.
		Scene.Tap ("BallPanel_Back");
		Assert.False (Panel.backButton.activeSelf);
		Host.Wait (6);
		Assert.False (Panel.backButton.activeSelf);
	}

	[Fact]
	public void AShortShotUnlocksNothingAndTheQuietUnlockOpensNoPanel ()
	{
		ShotTests.LaunchAndPlace (new Vector3 (0f, 0.2f, 59f), Vector3.zero);
		Assert.True (Scene.RunUntilSwing ());
		Assert.Equal (1, PlayerPrefsManager.GetBallMaxID ());
		Assert.False (Panel.backButton.activeSelf);

		// The quiet unlock raises the max id but keeps ball 1 selected and opens no panel; the
		// next target becomes ball 3's distance.
		Panel.UnlockBallsWithOutEffect (2);
		Assert.Equal (2, PlayerPrefsManager.GetBallMaxID ());
		Assert.Equal (1, PlayerPrefsManager.CurBall);
		Assert.False (Panel.backButton.activeSelf);
		Assert.Equal (Singleton<DataCalManager>.Instance.GetBall (3).UnlockDis, MonoSingleton<GameController>.Instance.UpdateUnlockDistance ());
	}
}
