/*
 * Loads a named prefab from Resources/Prefabs; anything not a GameObject gives null.
 */
using UnityEngine;

public class ResourcesManager
{
	public static GameObject GetPrefab (string name)
	{
		return Resources.Load ("Prefabs/" + name) as GameObject;
	}
}
