using UnityEngine;

/// <summary>
/// Base of the popups. Showing pushes PopupHide as the back-key listener; hiding from a button or
/// the back key removes it again, as UI_Ball does by hand.
/// </summary>
public abstract class UI_Popup : UI_Normal
{
	public virtual void PopupShow (GameObject button)
	{
		MonoSingleton<UIManager>.Instance.PushBackListner (PopupHide);
	}

	public virtual void PopupHide (GameObject button)
	{
		if (button != null) {
			MonoSingleton<UIManager>.Instance.RemoveTopBackListner ();
		}
	}
}
