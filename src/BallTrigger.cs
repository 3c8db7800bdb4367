using UnityEngine;

/// <summary>
/// The ball's trigger; it passes on what enters it.
/// </summary>
public class BallTrigger : MonoBehaviour
{
	public event System.Action<Collider> OnCarTriggerEnter;

	void OnTriggerEnter (Collider other)
	{
		if (OnCarTriggerEnter != null) {
			OnCarTriggerEnter (other);
		}
	}
}
