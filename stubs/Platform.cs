// Plain stand-in of the native platform bridge: there is no native view here, so the call is only
// written to the log.
using UnityEngine;

public static class Platform
{
	public static void ShowFeatureView ()
	{
		Debug.Log ("Platform: ShowFeatureView");
	}
}
