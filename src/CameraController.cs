using UnityEngine;

/// <summary>
/// The main camera. It follows the ball during a shot and keeps which view it frames: the ball or
/// the player, normal or featured in a panel.
/// </summary>
public class CameraController : MonoBehaviour
{
	public Transform TargetRota;
	public Ball ball;
	public Vector3 followOffset = new Vector3 (0f, 5f, -12f);

	private string curView = "BallNormal";

	public string CurView {
		get { return curView; }
	}

	public static CameraController GetCamController ()
	{
		return FindObjectOfType<CameraController> ();
	}

	public void CameraFixedUpdate ()
	{
		if (GameController.gameState == GameController.GameState.Run) {
			transform.position = ball.CamFollowPoint.position + followOffset;
		}
	}

	public void SetBallNormal ()
	{
		curView = "BallNormal";
	}

	public void SetBallFeature ()
	{
		curView = "BallFeature";
	}

	public void SetPlayerNormal ()
	{
		curView = "PlayerNormal";
	}

	public void SetPlayerFeature ()
	{
		curView = "PlayerFeature";
	}
}
