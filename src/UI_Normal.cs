using UnityEngine;

/// <summary>
/// Base of the UI panels: Awake calls Init, and each panel names its UI type.
/// </summary>
public abstract class UI_Normal : MonoBehaviour
{
	public abstract UIManager.UIType uiType { get; }

	protected virtual void Awake ()
	{
		Init ();
	}

	protected abstract void Init ();

	public virtual void ResetUI ()
	{
	}
}
