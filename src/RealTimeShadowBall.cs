using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The ball's real-time shadow, cast by the ball models it is given.
/// </summary>
public class RealTimeShadowBall : SingletonUnity<RealTimeShadowBall>
{
	private List<GameObject> targets = new List<GameObject> ();

	public List<GameObject> Targets {
		get { return targets; }
	}

	public void Reset (List<GameObject> targetList)
	{
		targets = new List<GameObject> (targetList);
	}

	public void EnableRealTimeShadow ()
	{
		enabled = true;
	}

	public void DisableRealTimeShadow ()
	{
		enabled = false;
	}
}
