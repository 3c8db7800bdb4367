using UnityEngine;

/// <summary>
/// The upgrade panel of the HUD; it slides out of view and back.
/// </summary>
public class UI_Upgrade : MonoBehaviour
{
	public TweenPosition panelAnima;

	public void SetPanelShow ()
	{
		panelAnima.PlayReverse ();
	}

	public void SetPanelHide ()
	{
		panelAnima.ResetToBeginning ();
		panelAnima.PlayForward ();
	}
}
