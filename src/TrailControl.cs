using UnityEngine;

/// <summary>
/// Switches the ball's trail between its high, fast form and its normal form.
/// </summary>
public class TrailControl : MonoBehaviour
{
	private bool isHighTrail;

	public bool IsHighTrail {
		get { return isHighTrail; }
	}

	public void StartChangeTrail (bool isHigh)
	{
		isHighTrail = isHigh;
	}

	public void Reset ()
	{
		isHighTrail = false;
	}
}
