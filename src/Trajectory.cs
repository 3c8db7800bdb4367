using UnityEngine;

/// <summary>
/// The launch the ball's trail is drawn for: the speed a swing force gives the ball, and how many
/// still frames end the flight.
/// </summary>
public class Trajectory : MonoBehaviour
{
	private float launchSpeed;
	private int stopFrames;

	public float LaunchSpeed {
		get { return launchSpeed; }
	}

	public void ScaleTimeToSpeed (Rigidbody rigid, Vector3 force, int stopFrames)
	{
		launchSpeed = force.magnitude / rigid.mass * Time.fixedDeltaTime;
		this.stopFrames = stopFrames;
	}

	public void Reset ()
	{
		launchSpeed = 0f;
	}
}
