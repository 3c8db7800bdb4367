/*
 * Checks that the open credits panel swallows taps on other buttons, and that its back button
 * closes it and frees them.
 */
using UnityEngine;
using Xunit;

public class CreditsTests
{
	[Fact]
	public void TheCreditsBlockTheOtherButtonsUntilTheirBackgroundClosesThem ()
	{
		Scene.StartFresh ();
		// Held before the taps so its active flag shows whether the ball panel opened.
		GameObject ballPanelBack = MonoSingleton<UIManager>.Instance.ui_Ball.backButton;
		Scene.Tap ("MenuBtn");
		Scene.Tap ("CreditsBtn");
		Host.Wait (1);
		Assert.Contains ("Credits_Panel", Host.Screen ());
		Scene.Tap ("BallBtn");
		Scene.Tap ("Swing");
		Assert.False (ballPanelBack.activeSelf);
		Assert.Equal (GameController.GameState.Swing, GameController.gameState);

		Scene.Tap ("Credits_Back");
		Host.Wait (1);
		Assert.Null (Host.Find ("Credits"));
		Scene.Tap ("BallBtn");
		Assert.True (ballPanelBack.activeSelf);
	}
}
