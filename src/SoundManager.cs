using UnityEngine;

/// <summary>
/// Plays the sound effects, silent while IsSounEffectOn is off. There is no audio device here, so
/// playing keeps the effect and its volume as the one last played.
/// </summary>
public class SoundManager : MonoSingleton<SoundManager>
{
	private string lastEffect;
	private float lastVolume;

	public string LastEffect {
		get { return lastEffect; }
	}

	public float LastVolume {
		get { return lastVolume; }
	}

	public void PlayUpspringEffect (float volume)
	{
		PlayEffect ("Upspring", volume);
	}

	public void PlayCarDestroyEffect ()
	{
		PlayEffect ("CarDestroy", 1f);
	}

	public void PlayBouncerEffect ()
	{
		PlayEffect ("Bouncer", 1f);
	}

	void PlayEffect (string effect, float volume)
	{
		if (!PlayerPrefsManager.IsSounEffectOn) {
			return;
		}
		lastEffect = effect;
		lastVolume = volume;
	}
}
