using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the HUD panels, the back-key listener stack and the popup lock. The back key calls the
/// top listener while isBackListnerEnabled; a popup shown with ShowPopupDisabledOtherPanel keeps
/// buttons of other UI types from responding until HidePopupEnabledOtherPanel.
/// </summary>
public class UIManager : MonoSingleton<UIManager>
{
	public enum UIType
	{
		None,
		Ball,
		Character,
		Credits,
	}

	public UI_Ball ui_Ball;
	public UI_Character ui_character;
	public UI_Mission ui_mission;
	public UI_Arrow ui_arrow;
	public UI_Upgrade ui_Upgrade;
	public UI_Menu ui_Menu;
	public GameObject lightObj;

	public bool isBackListnerEnabled = true;
	private List<UIEventListener.VoidDelegate> backListners = new List<UIEventListener.VoidDelegate> ();
	private UIType popupType = UIType.None;

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && isBackListnerEnabled && backListners.Count > 0) {
			backListners [backListners.Count - 1] (gameObject);
		}
	}

	public void PushBackListner (UIEventListener.VoidDelegate listner)
	{
		backListners.Add (listner);
	}

	public void RemoveTopBackListner ()
	{
		if (backListners.Count > 0) {
			backListners.RemoveAt (backListners.Count - 1);
		}
	}

	public void ShowLightObj ()
	{
		NGUITools.SetActive (lightObj, true);
	}

	public void HideLightObj ()
	{
		NGUITools.SetActive (lightObj, false);
	}

	public void ShowPopupDisabledOtherPanel (UIType type)
	{
		popupType = type;
	}

	public void HidePopupEnabledOtherPanel ()
	{
		popupType = UIType.None;
	}

	public bool IsPanelEnabled (UIType type)
	{
		return popupType == UIType.None || popupType == type;
	}

	/// <summary>
	/// The UI camera and the view share one space here, so the position carries over as it is.
	/// </summary>
	public Vector3 ChangeUIPosToViewPos (Transform uiTrans)
	{
		return uiTrans.position;
	}
}
