/*
 * Drives the game frame by frame through shots: a full swing, a ball placed at rest or below
 * ground, the side border and drag timer, taps that bounce the ball in flight, and the distance
 * bar. LaunchAndPlace taps Swing to start a run, then overwrites the ball's velocity and position
 * so a shot begins wherever a test needs.
 */
using UnityEngine;
using Xunit;

public class ShotTests
{
	static Ball TheBall { get { return MonoSingleton<GameController>.Instance.ball; } }

	[Fact]
	public void OneShotEndsInTheSwingStateWithTheRecordAndTheReward ()
	{
		Scene.StartFresh ();
		long gold = PlayerPrefsManager.Gold;
		Scene.Tap ("Swing");
		Assert.Equal (GameController.GameState.Run, GameController.gameState);
		Assert.DoesNotContain ("MissionBtn", Host.Screen ());
		float z = 0f;
		// z is read before each frame, so after the loop it holds the depth from the last frame
		// before the state left Run; the record is that value truncated.
		for (int i = 0; i < 3000 && GameController.gameState == GameController.GameState.Run; i++) {
			z = TheBall.transform.localPosition.z;
			EngineLoop.Frame ();
		}
		Assert.Equal (GameController.GameState.Swing, GameController.gameState);
		Assert.True (z > 60f);
		Assert.Equal ((int)z, PlayerPrefsManager.MaxDistance);
		Assert.Equal (gold + 10, PlayerPrefsManager.Gold);
		// After the shot the ball is back at its spawn height and the bar at zero.
		Assert.Equal (Ball.BALL_GENERATE_POINT.y, TheBall.transform.localPosition.y);
		Assert.Equal (0f, MonoSingleton<GameController>.Instance.ui_DistanceSlider.curDistanceSlider.value);
	}

	/// <summary>Launches, then puts the ball at rest at pos.</summary>
	public static void LaunchAndPlace (Vector3 pos, Vector3 velocity, bool fresh = true)
	{
		// fresh false keeps the current save, so a shot adds to earlier progress.
		if (fresh)
			Scene.StartFresh ();
		Scene.Tap ("Swing");
		TheBall.ballRigid.velocity = velocity;
		TheBall.transform.position = pos;
	}

	[Fact]
	public void TheBallStopsAfterTenStillFramesOrBelowMinusFive ()
	{
		LaunchAndPlace (new Vector3 (0f, 0.2f, 50f), Vector3.zero);
		// Nine still frames keep the run going; the tenth ends it.
		for (int i = 0; i < 9; i++)
			EngineLoop.Frame ();
		Assert.Equal (GameController.GameState.Run, GameController.gameState);
		EngineLoop.Frame ();
		Assert.Equal (GameController.GameState.Swing, GameController.gameState);
		Assert.Equal (50, PlayerPrefsManager.MaxDistance);

		// A height below -5 ends the run in one frame even while the ball moves, and the record
		// takes its z of 70.
		LaunchAndPlace (new Vector3 (3f, -6f, 70f), new Vector3 (0f, -1f, 20f));
		EngineLoop.Frame ();
		Assert.Equal (GameController.GameState.Swing, GameController.gameState);
		Assert.Equal (70, PlayerPrefsManager.MaxDistance);
		Assert.True (PlayerPrefsManager.MaxDistanceY < -5f);

		// A shorter shot leaves the record as it was.
		LaunchAndPlace (new Vector3 (0f, 0.2f, 30f), Vector3.zero, false);
		Assert.True (Scene.RunUntilSwing ());
		Assert.Equal (70, PlayerPrefsManager.MaxDistance);
	}

	[Fact]
	public void TheBorderTurnsTheBallBackAndTheDragRamps ()
	{
		// x of 600 lies past the border; one frame later the ball moves back toward smaller x.
		LaunchAndPlace (new Vector3 (600f, 50f, 10f), new Vector3 (30f, 0f, 30f));
		EngineLoop.Frame ();
		Assert.True (TheBall.velocity.x < 0f);
		Assert.True (TheBall.transform.position.x < 560f);

		TheBall.ballRigid.drag = 0.2f;
		TheBall.gameObject.SendMessage ("startDragTimer");
		// Drag stays 0.2 at 0.8, ramps to 50.1 at 1.5 and ends at LOW_HEIGHT at 2.
		TheBall.gameObject.SendMessage ("OnDragTimerChanged", 0.8f);
		Assert.Equal (0.2f, TheBall.ballRigid.drag);
		TheBall.gameObject.SendMessage ("OnDragTimerChanged", 1.5f);
		Assert.Equal (50.1f, TheBall.ballRigid.drag, 3);
		TheBall.gameObject.SendMessage ("OnDragTimerChanged", 2f);
		Assert.Equal (Ball.LOW_HEIGHT, TheBall.ballRigid.drag, 3);
	}

	[Fact]
	public void TapsDuringTheFlightBounceThreeTimesAtMost ()
	{
		Scene.StartFresh ();
		Scene.Tap ("Swing");
		GameController game = MonoSingleton<GameController>.Instance;
		// Each tap in flight arms a bounce; frames run until a collision uses it, the bounces left
		// drop from 2 to 0, and on the next frame the ball rises.
		for (int bounce = 2; bounce >= 0; bounce--) {
			Scene.Tap ("Swing");
			Assert.True (game.willBounceWhileCollision);
			for (int i = 0; i < 1500 && game.willBounceWhileCollision; i++)
				EngineLoop.Frame ();
			Assert.Equal (bounce, game.RemainBounceTimes);
			EngineLoop.Frame ();
			Assert.True (TheBall.velocity.y > 0f);
		}
		Scene.Tap ("Swing");
		Assert.False (game.willBounceWhileCollision);
		Assert.Equal (GameController.GameState.Run, GameController.gameState);

		// A tap that is still pending when the ball leaves the ground bounces it there.
		LaunchAndPlace (new Vector3 (0f, 0.2f, 50f), new Vector3 (0f, 0f, 20f));
		game = MonoSingleton<GameController>.Instance;
		EngineLoop.Frame ();
		// Upward velocity lifts the ball off the ground, so the tap bounces at once instead of
		// staying armed, using one of three.
		TheBall.ballRigid.velocity = new Vector3 (0f, 8f, 20f);
		Scene.Tap ("Swing");
		Assert.False (game.willBounceWhileCollision);
		Assert.Equal (2, game.RemainBounceTimes);
	}

	[Fact]
	public void TheBarFadesTheRecordNearItAndHidesTheRedLabelNearTheEnd ()
	{
		Scene.StartFresh ();
		UI_DistanceSlider bar = MonoSingleton<GameController>.Instance.ui_DistanceSlider;
		// With the record thumb at 0.45, a distance of 30 shows it at half alpha and 36 at full.
		bar.recordSlider.value = 0.45f;
		bar.UpdateDistanceSlider (30f);
		Assert.Equal (0.5f, bar.recordThumbParent.alpha);
		Assert.True (bar.DistanceLabel.enabled);
		bar.UpdateDistanceSlider (36f);
		Assert.Equal (1f, bar.recordThumbParent.alpha);
		bar.UpdateDistanceSlider (59f);
		Assert.False (bar.DistanceLabel.enabled);
		Assert.Equal ("59m", bar.curDisLabel.text);
		// A lower distance after 59 keeps the text at 59m, so it shows the highest value, while
		// the red label shows again.
		bar.UpdateDistanceSlider (58f);
		Assert.Equal ("59m", bar.curDisLabel.text);
		Assert.True (bar.DistanceLabel.enabled);
	}
}
