using UnityEngine;

/// <summary>
/// The player's animation state: idle in a panel, idle on the field, or the view pose.
/// </summary>
public class PlayerAnimator : MonoBehaviour
{
	private string curAnima = "Idel";

	public string CurAnima {
		get { return curAnima; }
	}

	public void PlayIdelUIAnima ()
	{
		curAnima = "IdelUI";
	}

	public void PlayCrossIdelAnima ()
	{
		curAnima = "Idel";
	}

	public void PlayViewAnima ()
	{
		curAnima = "View";
	}
}
