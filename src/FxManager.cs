/*
 * Moves one of three particle systems, laid inactive, to a point, then activates and plays it.
 */
using UnityEngine;

/// <summary>
/// Places and plays the scene's effects.
/// </summary>
public class FxManager : MonoSingleton<FxManager>
{
	public ParticleSystem fireworks;
	public ParticleSystem bounce;
	public ParticleSystem smoke;

	public void ShowFireworks (Vector3 pos, bool isUI)
	{
		ShowFx (fireworks, pos);
	}

	public void ShowBounce (Vector3 point, Vector3 normal)
	{
		ShowFx (bounce, point);
	}

	public void ShowSmokeFx (Vector3 pos)
	{
		ShowFx (smoke, pos);
	}

	void ShowFx (ParticleSystem fx, Vector3 pos)
	{
		fx.transform.position = pos;
		// Activation must come before Play, since the effect objects start inactive.
		UnityVersionUtil.SetActiveRecursive (fx.gameObject, true);
		fx.Play ();
	}
}
