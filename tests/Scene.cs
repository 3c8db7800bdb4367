using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Starts the host's scene on a fresh save, as the program does.</summary>
public static class Scene
{
	public static void StartFresh ()
	{
		PlayerPrefs.DeleteAll ();
		Host.Start ();
	}

	public static void Tap (string name)
	{
		Assert.Null (Host.Tap (name));
	}

	/// <summary>Frames pass until the shot ends; false if it has not ended in a minute.</summary>
	public static bool RunUntilSwing ()
	{
		for (int i = 0; i < 3000 && GameController.gameState == GameController.GameState.Run; i++)
			EngineLoop.Frame ();
		return GameController.gameState == GameController.GameState.Swing;
	}
}
