/// <summary>
/// Whether the device shows effects: trails, outlines and shadows.
/// </summary>
public class QualityManager
{
	public static bool WillShowFx = true;
}
