/*
 * These tests drive the ball of the shared game scene through the calls that level objects and the
 * swing make: bouncer and road-board jumps, car hits through the ball's trigger, effects, trails
 * and layers, and material and light changes. Time moves on only through EngineLoop.Frame and
 * Host.Wait, so each check is tied to a known number of frames or seconds. AfterOneFrame runs the
 * same frame with and without a call, so gravity and drag cancel out of the difference and only
 * the call's own effect is left. The first test starts from ShotTests.LaunchAndPlace and the
 * others from Scene.StartFresh.
 */
using UnityEngine;
using Xunit;

/// <summary>The calls that level objects and the swing make on the ball of the host's scene.</summary>
public class BallCallsTests
{
	/// <summary>
	/// The property is read again on each use, so it follows whichever ball the GameController
	/// singleton holds after a fresh start.
	/// </summary>
	static Ball TheBall { get { return MonoSingleton<GameController>.Instance.ball; } }

	/// <summary>The ball's velocity one frame after it is put at (0, 50, 50) with velocity and call is made.</summary>
	static Vector3 AfterOneFrame (Vector3 velocity, System.Action call)
	{
		// Fifty units up, the ball cannot reach the stub's ground plane at y = 0 within one frame,
		// so no bounce or friction enters the result.
		TheBall.transform.position = new Vector3 (0f, 50f, 50f);
		TheBall.ballRigid.velocity = velocity;
		if (call != null)
			call ();
		EngineLoop.Frame ();
		return TheBall.velocity;
	}

	[Fact]
	public void TheBouncerReflectsTheFallAndTheRoadBoardMapsTheSpeed ()
	{
		ShotTests.LaunchAndPlace (new Vector3 (0f, 50f, 50f), Vector3.zero);
		float elastic = MonoSingleton<GameController>.Instance.GetElastic ();
		// In Rigidbody.Simulate, a force F added before a step changes the velocity by F × dt /
		// mass × (1 − drag × dt). Here step is that factor without the mass.
		float step = Time.fixedDeltaTime * (1f - TheBall.ballRigid.drag * Time.fixedDeltaTime);

		// The baseline is a frame that starts from the velocity the bouncer is expected to set, so
		// bounced minus plain is the bouncer's force alone.
		Vector3 plain = AfterOneFrame (new Vector3 (0f, 10f * elastic, 30f), null);
		Vector3 bounced = AfterOneFrame (new Vector3 (0f, -10f, 30f), delegate {
			TheBall.DoBouncerJump ();
			// The asserted velocity is 10 × elastic, the reflected downward speed of 10. It is
			// checked before the frame, so the force has not yet been applied.
			Assert.Equal (10f * elastic, TheBall.velocity.y, 4);
		});
		// A force of 2000 × 3.92 = 7840 is split equally over up and forward by √2, which gives
		// about 5543.7 on each axis, before it is scaled by step.
		float jump = 2000f * 3.92f / (float)System.Math.Sqrt (2.0) * step;
		Assert.Equal (plain.y + jump, bounced.y, 2);
		Assert.Equal (plain.z + jump, bounced.z, 2);
		Assert.Equal ("Bouncer", MonoSingleton<SoundManager>.Instance.LastEffect);
		// The effect is expected to exist 0.5 s after the jump and to be gone by 0.62 s.
		Host.Wait (0.5f);
		Assert.NotNull (Host.Find ("Fx_Bouncer"));
		Host.Wait (0.12f);
		Assert.Null (Host.Find ("Fx_Bouncer"));

		// The up force: 750 x (1.1 to 5.5 over the speed 0 to 200) x 2.9, or x ElasticClick in test mode.
		plain = AfterOneFrame (new Vector3 (0f, 0f, 100f), null);
		// A speed of 100 lies halfway through 0 to 200, so the factor is 1.1 + (5.5 − 1.1) × 0.5 =
		// 3.3.
		Assert.Equal (plain.y + 750f * 3.3f * 2.9f * step, AfterOneFrame (new Vector3 (0f, 0f, 100f), TheBall.DoRoadBoardJump).y, 2);
		// A speed of 400 is past 200, so the factor is held at 5.5.
		plain = AfterOneFrame (new Vector3 (0f, 0f, 400f), null);
		Assert.Equal (plain.y + 750f * 5.5f * 2.9f * step, AfterOneFrame (new Vector3 (0f, 0f, 400f), TheBall.DoRoadBoardJump).y, 2);
		// The finally block clears the test flag, so a failed assert does not leave later tests in
		// test mode.
		GameSettingManager.IsGameTestFlag = true;
		try {
			SingletonUnity<GameSettingManager>.Instance.ElasticClick = 1f;
			plain = AfterOneFrame (new Vector3 (0f, 0f, 100f), null);
			// In test mode, ElasticClick (here 1) takes the place of 2.9, so only 750 × 3.3
			// remains.
			Assert.Equal (plain.y + 750f * 3.3f * step, AfterOneFrame (new Vector3 (0f, 0f, 100f), TheBall.DoRoadBoardJump).y, 2);
		} finally {
			GameSettingManager.IsGameTestFlag = false;
		}
	}

	[Fact]
	public void ACarInTheTriggerIsHiddenCountedAndShownAgainAtTheReset ()
	{
		Scene.StartFresh ();
		GameObject car = new GameObject ("Car");
		car.tag = "Cars";
		car.AddComponent<SphereCollider> ();
		GameObject wheel = new GameObject ("Wheel");
		// Wheel is a child of Car and has no tag of its own. It is the Wheel collider that enters
		// the trigger, yet the test expects the tagged parent Car to be hidden.
		wheel.transform.parent = car.transform;
		GameObject other = new GameObject ("Car_2");
		other.tag = "Cars";
		Scene.Tap ("Swing");

		GameObject trigger = TheBall.transform.Find ("Ball_Trigger").gameObject;
		// The physics stub sends only collision messages, never trigger ones, so OnTriggerEnter is
		// called by hand on the trigger's behaviours.
		trigger.SendMessage ("OnTriggerEnter", wheel.AddComponent<SphereCollider> ());
		Assert.False (car.activeSelf);
		Assert.NotNull (Host.Find ("Fx_Smoke"));
		Assert.Equal ("CarDestroy", MonoSingleton<SoundManager>.Instance.LastEffect);
		// Each car that is hit is expected to add one to mission "5".
		Assert.Equal (1, PlayerPrefsManager.GetMissionValue ("5"));
		trigger.SendMessage ("OnTriggerEnter", other.AddComponent<SphereCollider> ());
		Assert.False (other.activeSelf);

		// Both hidden cars are expected to be shown again by the ball's reset, including Car_2,
		// which had no child.
		TheBall.ResetBallState ();
		Assert.True (car.activeSelf);
		Assert.True (other.activeSelf);
	}

	[Fact]
	public void TheGoldEffectEndsTheColourTrailShowsOnAPerfectShotWhichMissesCarsUntilItSlows ()
	{
		Scene.StartFresh ();
		TheBall.PlayEatGoldEffect ();
		// The gold effect is expected at 1.1 s and gone by 1.22 s.
		Host.Wait (1.1f);
		Assert.NotNull (Host.Find ("Fx_GoldEat"));
		Host.Wait (0.12f);
		Assert.Null (Host.Find ("Fx_GoldEat"));

		TheBall.ChangeBallColor ("red");
		// The bar is advanced frame by frame until it reaches 0.9, so the tap falls in the range
		// graded Perfect. The loop at the end of the test waits below 0.7 for a Normal grade
		// instead.
		while (MonoSingleton<GameController>.Instance.swingController.swingBar.value < 0.9f)
			EngineLoop.Frame ();
		Scene.Tap ("Swing");
		Assert.Equal (EularEvaluation.Perfect, TheBall.CurEvaluation);
		Assert.NotNull (Host.Find ("Trail_1_red"));
		Assert.Null (Host.Find ("Trail_1"));
		GameObject trigger = TheBall.transform.Find ("Ball_Trigger").gameObject;
		Assert.Equal (19, TheBall.gameObject.layer);
		Assert.Equal (20, trigger.layer);

		// Slow on the ground for ten frames, the ball meets cars again and the trail goes.
		TheBall.transform.position = new Vector3 (0f, 0.2f, 80f);
		TheBall.ballRigid.velocity = new Vector3 (0f, -1f, 2f);
		// Twelve frames leave a margin of two over the ten that the comment above names.
		for (int i = 0; i < 12; i++)
			EngineLoop.Frame ();
		Assert.Equal (12, TheBall.gameObject.layer);
		Assert.Equal (0, trigger.layer);
		Assert.Null (Host.Find ("Trail_1_red"));

		// A swing that is not Perfect launches among the cars with no trail.
		Scene.StartFresh ();
		TheBall.ChangeBallColor ("red");
		while (MonoSingleton<GameController>.Instance.swingController.swingBar.value >= 0.7f)
			EngineLoop.Frame ();
		Scene.Tap ("Swing");
		Assert.Equal (EularEvaluation.Normal, TheBall.CurEvaluation);
		Assert.Equal (12, TheBall.gameObject.layer);
		Assert.Null (Host.Find ("Trail_1_red"));
	}

	[Fact]
	public void TheOutlineIsAddedOnceTheLastMaterialDropsAndTheLightSweeps ()
	{
		Scene.StartFresh ();
		Renderer model = TheBall.Balls [0].GetComponent<Renderer> ();
		// A new ball starts with its own material and the outline. AddXRayMat on it is expected to
		// add no third material, and a second RemoveXRayMat is expected to change nothing.
		Assert.Equal (new[] { "Ball_1", "Balloutline" }, System.Array.ConvertAll (model.sharedMaterials, m => m.name));
		TheBall.AddXRayMat (TheBall.Balls [0]);
		Assert.Equal (2, model.sharedMaterials.Length);
		TheBall.RemoveXRayMat (TheBall.Balls [0]);
		TheBall.RemoveXRayMat (TheBall.Balls [0]);
		Assert.Equal (new[] { "Ball_1" }, System.Array.ConvertAll (model.sharedMaterials, m => m.name));

		// Ball 3 has LightFlag 1: the light starts at the mirrored end and sweeps from -z to +z.
		Material light = ((GameObject)Resources.Load ("Prefabs/Balls/Ball_3")).GetComponent<Renderer> ().sharedMaterial;
		light.SetVector ("_LightPos", new Vector4 (-0.02f, 0.49f, 0.6f, 0f));
		TheBall.ChangeBall (3);
		// Ball id 3 is at index 2 of Balls, so the shadow target list is expected to hold only
		// that model.
		Assert.Equal (new[] { TheBall.Balls [2] }, SingletonUnity<RealTimeShadowBall>.Instance.Targets);
		Assert.Equal (0.6f, light.GetVector ("_LightPos").z, 4);
		// With the light flag set, a lerp of 0 puts z at −0.6, the mirror of the 0.6 set above,
		// and 0.5 puts it at 0. The same lerp of 0.5 turns the ball to 270° about y.
		TheBall.BallRotateLerp (0f);
		Assert.Equal (-0.6f, light.GetVector ("_LightPos").z, 4);
		TheBall.BallRotateLerp (0.5f);
		Assert.Equal (0f, light.GetVector ("_LightPos").z, 4);
		Assert.Equal (270f, TheBall.transform.localEulerAngles.y, 2);
	}
}
