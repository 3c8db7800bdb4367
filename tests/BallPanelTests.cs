/*
 * These tests cover the ball-selection panel: opening it from the main screen, picking owned and
 * locked balls, and closing it with its buttons or the back key. They also check the scroll
 * position for a ball id and the clamping of ids past the ball count. Checks read the button
 * sprites, the saved current ball and the active model under the ball's Ball_Parent. ActiveModel
 * is also used by CharacterPanelTests for the player's models.
 */
using UnityEngine;
using Xunit;

public class BallPanelTests
{
	static UI_Ball Panel { get { return MonoSingleton<UIManager>.Instance.ui_Ball; } }

	/// <summary>The active children of models, by default the ball's Ball_Parent.</summary>
	public static string ActiveModel (Transform models = null)
	{
		if (models == null)
			models = MonoSingleton<GameController>.Instance.ball.transform.Find ("Ball_Parent");
		// Names are joined with commas, and the result stays null, not empty, when no child is
		// active. For example, with only Ball_2 active the result is "Ball_2(Clone)".
		string name = null;
		for (int i = 0; i < models.childCount; i++)
			if (models.GetChild (i).gameObject.activeSelf)
				name = (name == null ? "" : name + ",") + models.GetChild (i).name;
		return name;
	}

	[Fact]
	public void PickingAnOwnedBallSavesItAndShowsItsModel ()
	{
		Scene.StartFresh ();
		// Ball 2 is marked as owned before Host.Start, so its button is expected to be built
		// without the lock sprite.
		PlayerPrefsManager.SetHasBall (2, true);
		Host.Start ();
		Scene.Tap ("BallBtn");
		Host.Wait (1);
		Assert.True (Panel.backButton.activeSelf);
		Assert.DoesNotContain ("MissionBtn", Host.Screen ());
		Assert.Equal ("ball_select", Host.Find ("GolfButton_01").GetComponent<UISprite> ().spriteName);
		Assert.False (Host.Find ("GolfButton_02").transform.Find ("Lock_Sprite").gameObject.activeSelf);
		Scene.Tap ("GolfButton_02");
		Assert.Equal ("ball_select", Host.Find ("GolfButton_02").GetComponent<UISprite> ().spriteName);
		Assert.Equal ("ball_bg", Host.Find ("GolfButton_01").GetComponent<UISprite> ().spriteName);
		Scene.Tap ("BallPanel_Back");
		Host.Wait (1);
		Assert.False (Panel.backButton.activeSelf);
		Assert.Contains ("MissionBtn", Host.Screen ());
		Assert.Equal (2, PlayerPrefsManager.CurBall);
		Assert.Equal ("Ball_2(Clone)", ActiveModel ());
	}

	[Fact]
	public void LockedTapsChangeNothingAndTheCurrentBallOrTheBackKeyCloses ()
	{
		Scene.StartFresh ();
		// Once a swing has been made, tapping BallBtn is expected not to open the panel.
		Scene.Tap ("Swing");
		Scene.Tap ("BallBtn");
		Assert.False (Panel.backButton.activeSelf);

		Scene.StartFresh ();
		Scene.Tap ("BallBtn");
		// Ball 3 is not owned, so the tap leaves the saved current ball at 1 and the panel stays
		// open.
		Scene.Tap ("GolfButton_03");
		Assert.Equal (1, PlayerPrefsManager.CurBall);
		Assert.True (Panel.backButton.activeSelf);
		// Tapping the ball that is already current closes the panel.
		Scene.Tap ("GolfButton_01");
		Assert.False (Panel.backButton.activeSelf);
		Scene.Tap ("BallBack");
		Assert.True (Panel.backButton.activeSelf);
		Host.Back ();
		Host.Wait (1);
		Assert.False (Panel.backButton.activeSelf);
		Assert.Contains ("CharacterBtn", Host.Screen ());
	}

	[Fact]
	public void TheViewScrollsToTheBallsRowAndIdsPastTheCountClamp ()
	{
		Scene.StartFresh ();
		Panel.gameObject.SendMessage ("SetScrollViewPos", 9);
		// The expected 217.647 is 2/17 of the 1850 that id 75 reaches, which matches the scrollbar
		// value of 2/17.
		Assert.Equal (217.647f, Panel.scrollView.transform.localPosition.y, 3);
		Assert.Equal (2f / 17f, Panel.scrollbar.value);
		Panel.gameObject.SendMessage ("SetScrollViewPos", 75);
		Assert.Equal (1850f, Panel.scrollView.transform.localPosition.y, 3);

		PlayerPrefsManager.SetHasBall (75, true);
		Panel.gameObject.SendMessage ("ClickButtonForID", 75);
		// An id past the count is clamped to BallCount, and the model expected after the clamp is
		// Ball_70.
		Assert.Equal (UI_Ball.BallCount, PlayerPrefsManager.CurBall);
		Assert.Equal ("Ball_70(Clone)", ActiveModel ());
		Assert.Equal ("ball_select", Panel.gridTrans.Find ("GolfButton_70").GetComponent<UISprite> ().spriteName);
	}
}
