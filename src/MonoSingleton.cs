using UnityEngine;

/// <summary>
/// The one instance of T in the scene, found on first use; null while none is in the scene.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T mInstance;

	public static T Instance {
		get {
			if (mInstance == null) {
				mInstance = FindObjectOfType<T> ();
			}
			return mInstance;
		}
	}
}
