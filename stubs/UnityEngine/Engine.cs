// Plain stand-in of the Unity engine's loop and services: EngineLoop (what the engine does each
// frame, called by the host), Time, Debug, Input, Resources, TextAsset, PlayerPrefs, Material,
// Renderer, ParticleSystem and LayerMask. No rendering, no sound. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The engine's loop: Awake once for each behaviour when its object is first active, Start
	/// before its first Update, FixedUpdate steps of Time.fixedDeltaTime with a physics step, then
	/// Update. Messages are methods called by name.
	/// </summary>
	public static class EngineLoop
	{
		public static bool running;
		private static float fixedTime;

		/// <summary>Every object of the scene, in the order it was made.</summary>
		public static IList<GameObject> Objects {
			get { return GameObject.scene.AsReadOnly (); }
		}

		/// <summary>Destroys the whole scene and the registered assets.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in GameObject.scene) {
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			GameObject.scene.Clear ();
			Resources.assets.Clear ();
			running = false;
			fixedTime = 0f;
			Time.time = 0f;
		}

		/// <summary>Called once the scene is laid: runs Awake on everything active.</summary>
		public static void Begin ()
		{
			running = true;
			foreach (GameObject go in GameObject.scene.ToArray ())
				AwakeTree (go);
		}

		internal static void AwakeTree (GameObject root)
		{
			if (!running || !root.activeInHierarchy)
				return;
			foreach (Component c in root.components.ToArray ()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken) {
					b.awoken = true;
					b.Message ("Awake", new object[0]);
				}
			}
			foreach (Transform child in root.transform.children.ToArray ())
				AwakeTree (child.gameObject);
		}

		/// <summary>One frame of Time.deltaTime seconds.</summary>
		public static void Frame ()
		{
			foreach (MonoBehaviour b in Behaviours ())
				if (!b.started && b.gameObject.activeInHierarchy && b.enabled) {
					b.started = true;
					b.Message ("Start", new object[0]);
				}
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime - 1e-6f) {
				fixedTime -= Time.fixedDeltaTime;
				Send ("FixedUpdate");
				Rigidbody.Step (Time.fixedDeltaTime);
			}
			Send ("Update");
			Time.time += Time.deltaTime;
			Input.keysDown.Clear ();
		}

		private static void Send (string message)
		{
			foreach (MonoBehaviour b in Behaviours ())
				if (b.started && b.enabled && b.gameObject.activeInHierarchy)
					b.Message (message, new object[0]);
		}

		private static List<MonoBehaviour> Behaviours ()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject go in GameObject.scene.ToArray ())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour)
							list.Add ((MonoBehaviour)c);
			return list;
		}
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
		public static float time;
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		/// <summary>Pauses the editor in Unity; there is no editor here.</summary>
		public static void Break ()
		{
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();

		public static bool GetKeyDown (KeyCode key)
		{
			return keysDown.Contains (key);
		}

		/// <summary>The host's key press, seen during the next frame.</summary>
		public static void PressKey (KeyCode key)
		{
			keysDown.Add (key);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	/// <summary>
	/// Registered assets first, then Resources/NAME.txt beside the program as a TextAsset, else a
	/// blank placeholder: a GameObject with a Renderer and one blank Material, or a blank Material
	/// when one is asked for. A placeholder is made once a path, so it is shared like an asset.
	/// </summary>
	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		public static void Register (string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null)
				go.MarkAsset ();
			assets [path] = asset;
		}

		public static Object Load (string path)
		{
			return Load (path, typeof(GameObject));
		}

		public static T Load<T> (string path) where T : Object
		{
			return Load (path, typeof(T)) as T;
		}

		private static Object Load (string path, Type type)
		{
			Object asset;
			if (assets.TryGetValue (path, out asset))
				return asset;
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".txt");
			string name = path.Substring (path.LastIndexOf ('/') + 1);
			if (File.Exists (file)) {
				TextAsset text = new TextAsset ();
				text.name = name;
				text.text = File.ReadAllText (file);
				asset = text;
			} else if (type == typeof(Material)) {
				asset = new Material (name);
			} else {
				GameObject go = new GameObject (name);
				go.AddComponent<Renderer> ().sharedMaterial = new Material (name);
				go.MarkAsset ();
				asset = go;
			}
			assets [path] = asset;
			return asset;
		}
	}

	/// <summary>Kept in memory; the host loads it from a file at start and saves it at quit.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values = new Dictionary<string, object> ();
		private static string filePath;

		public static int GetInt (string key, int defaultValue = 0)
		{
			object v;
			return values.TryGetValue (key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat (string key, float defaultValue = 0f)
		{
			object v;
			return values.TryGetValue (key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			object v;
			return values.TryGetValue (key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt (string key, int value) { values [key] = value; }
		public static void SetFloat (string key, float value) { values [key] = value; }
		public static void SetString (string key, string value) { values [key] = value; }

		public static void DeleteAll ()
		{
			values.Clear ();
		}

		/// <summary>Reads the saved values of path, if it exists; Save writes them back there.</summary>
		public static void Load (string path)
		{
			filePath = path;
			values.Clear ();
			if (!File.Exists (path))
				return;
			foreach (string line in File.ReadAllLines (path)) {
				string[] parts = line.Split (new char[] { '\t' }, 3);
				if (parts.Length < 3)
					continue;
				if (parts [1] == "i")
					values [parts [0]] = int.Parse (parts [2], CultureInfo.InvariantCulture);
				else if (parts [1] == "f")
					values [parts [0]] = float.Parse (parts [2], CultureInfo.InvariantCulture);
				else
					values [parts [0]] = parts [2];
			}
		}

		public static void Save ()
		{
			if (filePath == null)
				return;
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, object> pair in values) {
				string type = pair.Value is int ? "i" : (pair.Value is float ? "f" : "s");
				lines.Add (pair.Key + "\t" + type + "\t" + Convert.ToString (pair.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines (filePath, lines);
		}
	}

	public class Material : Object
	{
		private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4> ();

		public Material (string name)
		{
			this.name = name;
		}

		public Vector4 GetVector (string property)
		{
			Vector4 v;
			return vectors.TryGetValue (property, out v) ? v : new Vector4 ();
		}

		public void SetVector (string property, Vector4 value)
		{
			vectors [property] = value;
		}
	}

	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[0];

		public Material sharedMaterial {
			get { return sharedMaterials.Length > 0 ? sharedMaterials [0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}

		/// <summary>A copy of the material array; setting it replaces the renderer's materials.</summary>
		public Material[] materials {
			get { return (Material[])sharedMaterials.Clone (); }
			set { sharedMaterials = value; }
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
		}
	}

	public static class LayerMask
	{
		public static int NameToLayer (string layerName)
		{
			return layerName == "Default" ? 0 : -1;
		}
	}
}
