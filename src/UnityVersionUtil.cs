using UnityEngine;

/// <summary>
/// Activation calls kept in one place across Unity versions.
/// </summary>
public class UnityVersionUtil
{
	public static void SetActiveRecursive (GameObject go, bool state)
	{
		go.SetActive (state);
	}

	public static bool IsActive (GameObject go)
	{
		return go.activeSelf;
	}
}
