/// <summary>
/// Plain lazy instance of a class that is not in the scene.
/// </summary>
public class Singleton<T> where T : new()
{
	private static T mInstance;

	public static T Instance {
		get {
			if (mInstance == null) {
				mInstance = new T ();
			}
			return mInstance;
		}
	}
}
