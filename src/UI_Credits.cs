/*
 * Shows a credits popup that fades in a background, scales in the panel and disables the other
 * panels while it is open. A tap on the background plays both tweens in reverse. When the scale
 * tween finishes in reverse, the popup is deactivated and the other panels are enabled again.
 */
using UnityEngine;

public class UI_Credits : UI_Popup
{
	public TweenAlpha backTween;
	public TweenScale scaleTween;

	public override UIManager.UIType uiType {
		get {
			return UIManager.UIType.Credits;
		}
	}
	
	protected override void Awake ()
	{
		base.Awake ();
	}

	protected override void Init ()
	{
		scaleTween.animationCurve = UICurve.GetCurve.uppperMenu;
		UIEventListener.Get (backTween.gameObject).RegisterButtonMethod (PopupHide, uiType, false);
		scaleTween.SetOnFinished (OnScaleTweenFinished);
	}

	void OnScaleTweenFinished ()
	{
		if (scaleTween.direction == AnimationOrTween.Direction.Reverse) {
			UnityVersionUtil.SetActiveRecursive (gameObject, false);
			MonoSingleton<UIManager>.Instance.HidePopupEnabledOtherPanel ();

		}
	}

	public override void PopupShow (GameObject button)
	{
		base.PopupShow (button);
		UnityVersionUtil.SetActiveRecursive (gameObject, true);
		backTween.PlayForward ();
		scaleTween.PlayForward ();
		MonoSingleton<UIManager>.Instance.ShowPopupDisabledOtherPanel (uiType);
	}

	public override void PopupHide (GameObject button)
	{
		base.PopupHide (button);

		backTween.PlayReverse ();
		scaleTween.PlayReverse ();
	}
}
