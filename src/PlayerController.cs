using UnityEngine;

/// <summary>
/// Shows the chosen character: its model and material come from GameDefine's name arrays, and each
/// model is made once and kept under the player.
/// </summary>
public class PlayerController : SingletonUnity<PlayerController>
{
	private GameObject[] models = new GameObject[GameDefine.PlayerModelName.Length];

	void Start ()
	{
		ReShowCharacter (PlayerPrefsManager.GetCurCharacter ());
	}

	public void ReShowCharacter (int index)
	{
		for (int i = 0; i < models.Length; i++) {
			if (i == index) {
				if (models [i] == null) {
					models [i] = Instantiate (Resources.Load ("Prefabs/Player/" + GameDefine.PlayerModelName [i])) as GameObject;
					models [i].transform.parent = transform;
					models [i].transform.localPosition = Vector3.zero;
					models [i].GetComponent<Renderer> ().sharedMaterial = Resources.Load<Material> ("Materials/" + GameDefine.PlayerMaterialName [i]);
				}
				UnityVersionUtil.SetActiveRecursive (models [i], true);
			} else if (models [i] != null) {
				UnityVersionUtil.SetActiveRecursive (models [i], false);
			}
		}
	}
}
