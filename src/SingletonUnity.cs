/// <summary>
/// A MonoSingleton that can also tell whether one is in the scene.
/// </summary>
public class SingletonUnity<T> : MonoSingleton<T> where T : SingletonUnity<T>
{
	public static bool Exists {
		get { return Instance != null; }
	}
}
