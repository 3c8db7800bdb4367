using UnityEngine;

/// <summary>
/// The arrow button of the HUD; its dot is lit while an unlocked arrow is still new.
/// </summary>
public class UI_Arrow : MonoBehaviour
{
	public TweenPosition btnAnima;
	public UISprite reminderDot;

	void Start ()
	{
		UpdateReminder ();
	}

	public void ArrowBtnShow ()
	{
		btnAnima.PlayReverse ();
	}

	public void ArrowBtnHide ()
	{
		btnAnima.ResetToBeginning ();
		btnAnima.PlayForward ();
	}

	public void UpdateReminder ()
	{
		reminderDot.enabled = PlayerPrefsManager.IsHaveNewArrow ();
	}
}
