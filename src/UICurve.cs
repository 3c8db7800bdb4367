using UnityEngine;

/// <summary>
/// Shared tween curves; uppperMenu overshoots a little before it settles, for popups.
/// </summary>
public class UICurve
{
	private static UICurve mCurve;

	public static UICurve GetCurve {
		get {
			if (mCurve == null) {
				mCurve = new UICurve ();
			}
			return mCurve;
		}
	}

	public AnimationCurve uppperMenu = new AnimationCurve (new Keyframe (0f, 0f), new Keyframe (0.7f, 1.1f), new Keyframe (1f, 1f));
}
