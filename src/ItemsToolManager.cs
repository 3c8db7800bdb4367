using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places the air items of a level along the ball's path; the path is worked out at launch from
/// the swing force, under gravity and the ball's drag.
/// </summary>
public class ItemsToolManager : SingletonUnity<ItemsToolManager>
{
	private const int PATH_STEPS = 200;

	private List<Vector3> airPath = new List<Vector3> ();

	public void SimulateAirItemPath (Rigidbody rigid, Vector3 force)
	{
		airPath.Clear ();
		Vector3 pos = rigid.position;
		Vector3 velocity = force / rigid.mass * Time.fixedDeltaTime;
		for (int i = 0; i < PATH_STEPS && pos.y >= 0f; i++) {
			velocity = (velocity + Rigidbody.gravity * Time.fixedDeltaTime) * (1f - rigid.drag * Time.fixedDeltaTime);
			pos = pos + velocity * Time.fixedDeltaTime;
			airPath.Add (pos);
		}
	}
}
