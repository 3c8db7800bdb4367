using UnityEngine;

/// <summary>
/// The project's additions to the NGUI listener: a button handler that runs only while UIManager
/// lets panels of its type respond.
/// </summary>
public partial class UIEventListener
{
	/// <summary>
	/// Marks a button that keeps its normal scale when pressed.
	/// </summary>
	public bool isNormalScale = false;

	public void RegisterButtonMethod (VoidDelegate method, UIManager.UIType type, bool isButton)
	{
		onClick += delegate(GameObject go) {
			if (MonoSingleton<UIManager>.Instance.IsPanelEnabled (type)) {
				method (go);
			}
		};
	}
}
