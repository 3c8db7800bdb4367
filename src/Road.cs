using UnityEngine;

/// <summary>
/// The road under the ball; its floor material takes the ball's bounciness.
/// </summary>
public class Road : MonoBehaviour
{
	public PhysicMaterial floorMaterial;

	public void SetFloorMaterial (float bounciness)
	{
		floorMaterial.bounciness = bounciness;
	}
}
