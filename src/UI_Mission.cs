using UnityEngine;

/// <summary>
/// The mission button of the HUD; it slides out of view and back.
/// </summary>
public class UI_Mission : MonoBehaviour
{
	public TweenPosition btnAnima;

	public void MissionBtnShow ()
	{
		btnAnima.PlayReverse ();
	}

	public void MissionBtnHide ()
	{
		btnAnima.ResetToBeginning ();
		btnAnima.PlayForward ();
	}
}
