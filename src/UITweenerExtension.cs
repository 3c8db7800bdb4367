/// <summary>
/// Plays a tween forward from its start, whatever state it was left in.
/// </summary>
public static class UITweenerExtension
{
	public static void PlayFowardFromBeginning (this UITweener tween)
	{
		tween.ResetToBeginning ();
		tween.PlayForward ();
	}
}
