/*
 * Checks a fresh start: Swing state, only ball model 1 loaded and active, the bar at zero with a
 * 60m unlock label and no record thumb, and the main buttons on screen.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartRunsToTheSwingStateWithBallOneAndTheBarReset ()
	{
		Scene.StartFresh ();
		Assert.Equal (GameController.GameState.Swing, GameController.gameState);
		Transform models = Host.Find ("Ball").transform.Find ("Ball_Parent");
		Assert.Equal (1, models.childCount);
		Assert.Equal ("Ball_1(Clone)", models.GetChild (0).name);
		Assert.True (models.GetChild (0).gameObject.activeSelf);

		UI_DistanceSlider bar = MonoSingleton<GameController>.Instance.ui_DistanceSlider;
		Assert.Equal (0f, bar.curDistanceSlider.value);
		Assert.Equal ("60m", bar.unlockLabel.text);
		Assert.False (bar.recordThumbParent.gameObject.activeSelf);
		string screen = Host.Screen ();
		foreach (string button in new[] { "BallBtn", "CharacterBtn", "MissionBtn", "ArrowBtn", "MenuBtn" })
			Assert.Contains ("  " + button + " [", screen);
		Assert.DoesNotContain ("CurSlider", screen);
		// A missing name returns this message instead of null.
		Assert.Equal ("no active object named Nothing", Host.Tap ("Nothing"));
	}
}
